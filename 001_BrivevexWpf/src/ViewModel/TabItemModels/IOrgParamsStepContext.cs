namespace Brivevex.Wpf.ViewModel.TabItemModels
{
	public interface IOrgParamsStepContext
	{
		/// <summary>
		/// поля для ввода параметров организации
		/// </summary>
		OrgParamsStepContext OrgParamsContext { get; set; }
	}
}
