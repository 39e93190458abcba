using Brivevex.Wpf.ViewModel;
using System;
using System.Collections.Generic;

namespace Brivevex.Wpf.Types
{
	/// <summary>
	/// Set of inputs: null and duplicate adds are ignored. Add attaches the property handler to
	/// each input; Dispose removes it and clears the set.
	/// </summary>
	public class InputsCollection<TInput> : ViewModelBase, IDisposable where TInput : InputParamData
	{
		#region Fields
		protected readonly HashSet<TInput> m_Inputs = new HashSet<TInput>();
		#endregion Fields

		#region Methods
		public void Add(TInput input)
		{
			if (input == null) return;

			if (m_Inputs.Add(input))
				SubscribeInput(input, true);
		}

		private void SubscribeInput(TInput input, bool subscribe)
		{
			if (input == null) return;
			if (subscribe)
			{
				input.PropertyChanged += Input_PropertyChanged;
			}
			else
			{
				input.PropertyChanged -= Input_PropertyChanged;
			}
		}

		/// <summary>
		/// Override to react to property changes of the inputs.
		/// </summary>
		protected virtual void Input_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{

		}

		public void Dispose()
		{
			if (m_Inputs != null)
			{
				foreach (var item in m_Inputs)
				{
					SubscribeInput(item, false);
				}

				m_Inputs.Clear();
			}
		}
		#endregion Methods
	}
}
