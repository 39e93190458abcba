namespace Brivevex.Wpf.ViewModel.TabItemModels
{
	public interface IOfdParamsStepContext
	{
		/// <summary>
		/// поля для ввода параметров ОФД
		/// </summary>
		OfdParamsStepContext OfdParamsContext { get; set; }
	}
}
