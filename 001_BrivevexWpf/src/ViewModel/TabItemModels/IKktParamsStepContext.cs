namespace Brivevex.Wpf.ViewModel.TabItemModels
{
	public interface IKktParamsStepContext
	{
		/// <summary>
		/// поля для ввода параметров ккт
		/// </summary>
		KktParamsStepContext KktParamsContext { get; set; }
	}
}
