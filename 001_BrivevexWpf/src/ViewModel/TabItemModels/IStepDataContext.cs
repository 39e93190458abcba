namespace Brivevex.Wpf.ViewModel.TabItemModels
{
	public interface IStepDataContext
	{
		/// <summary>
		/// надпись на кнопке завершения шага мастера регистрации
		/// </summary>
		string SubmitButtonText { get; set; }
	}
}
