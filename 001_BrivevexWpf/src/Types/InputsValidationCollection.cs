/*
 * Tracks whether every registered input that is enabled and visible is both filled and error-free.
 * A change to IsEmpty, IsEnabled, IsVisible or HasErrorMessage on any input recomputes the flag
 * over the whole set. IsAllValid starts false and is only computed on such a change, not when
 * inputs are added.
 */
using System;
using System.Windows.Controls;

namespace Brivevex.Wpf.Types
{
	public class InputsValidationCollection : InputsCollection<InputParamData>
	{
		#region Events
		public event Action<InputsValidationCollection> IsAllValidChanged;
		#endregion Events

		#region Fields
		private bool m_IsAllValid;
		#endregion Fields

		#region Properties

		public bool IsAllValid
		{
			get
			{
				return m_IsAllValid;
			}
			private set
			{
				// PropertyChanged and IsAllValidChanged fire only when the value actually flips.
				if (m_IsAllValid == value) return;
				m_IsAllValid = value;
				OnPropertyChanged(nameof(IsAllValid));
				IsAllValidChanged?.Invoke(this);
			}
		}
		#endregion Properties

		#region Bindings
		protected override void Input_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only these four property names trigger a recheck.
			switch (e.PropertyName)
			{
				case nameof(InputParamData.IsEmpty):
				case nameof(InputParamData.IsEnabled):
				case nameof(InputParamData.IsVisible):
				case nameof(InputParamData.HasErrorMessage):
					{
						IsAllValid = CheckValidAll();
					}
					break;
				default:
					break;
			}
		}
		#endregion Bindings

		#region Methods



		/// <summary>
		/// Проверяет, все ли доступные и видимые поля заполнены и не содержат ошибок
		/// </summary>
		/// <returns></returns>
		private bool CheckValidAll()
		{
			foreach (var input in m_Inputs)
			{
				// Disabled or hidden inputs are ignored, so an empty set, or one with all inputs
				// hidden, gives true.
				if (input.IsEnabled && input.IsVisible)
				{
					if (input.HasErrorMessage || input.IsEmpty) return false;
				}
			}
			return true;
		}
		#endregion Methods
	}
}
