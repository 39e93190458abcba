using System.ComponentModel;

namespace Brivevex.Wpf.Types
{
	/// <summary>
	/// useful to use with ControlValidationResultRenderer
	/// </summary>
	public interface IValidatableComboBoxInput : INotifyPropertyChanged
	{
		/// <summary>
		/// When true, an empty input is accepted.
		/// </summary>
		bool AllowEmptyInput
		{
			get;
		}
		
		
		bool IsEmpty
		{
			get;
		}
	}
}
