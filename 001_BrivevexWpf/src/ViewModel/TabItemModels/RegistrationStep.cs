namespace Brivevex.Wpf.ViewModel.TabItemModels
{
	/// <summary>
	/// Шаги мастера регистрации
	/// </summary>
	public enum RegistrationStep : byte
	{
		/// <summary>
		/// Backed by byte, so values must stay within 0 to 255. Zero is the default and reads as
		/// UnKnown.
		/// </summary>
		UnKnown = 0,
		/// <summary>
		/// шаг с реквизитами организации
		/// </summary>
		OrgProps,

		/// <summary>
		/// шаг с параметрами Ккт
		/// </summary>
		KktParams,

		/// <summary>
		/// шаг с параметрами ОФД
		/// </summary>
		OfdInfo,

		/// <summary>
		/// шаг с отчетом о регистрации
		/// </summary>
		RegistrationReport
	}
}
