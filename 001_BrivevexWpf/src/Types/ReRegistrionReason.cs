namespace Brivevex.Wpf.Types
{
	/// <summary>
	/// причина перерегистрации ккт
	/// </summary>
	public enum ReRegistrionReason
	{
		/// <summary>
		/// неизвестная причина
		/// </summary>
		UnKnown,

		/// <summary>
		/// изменились сведения действующие при регистрации (указанные в таблице)
		/// </summary>
		KktDataChanged, 

		/// <summary>
		/// идет замена фн
		/// </summary>
		FnChanged, 

		/// <summary>
		/// идет перемещение ккт (новый адрес)
		/// </summary>
		KKtAddressChanged, 

		/// <summary>
		/// сменился фискальный оператор
		/// </summary>
		FiscalOperatorChanged, 

		/// <summary>
		/// переход на расширенный режим
		/// </summary>
		FromAutoToCommon, 

		/// <summary>
		/// переход на автономный режим
		/// </summary>
		FromCommonToAuto,

		/// <summary>
		/// смена наименования ккт
		/// </summary>
		KktNameChanged,

		/// <summary>
		/// иная причина
		/// </summary>
		Other,
	}
}
