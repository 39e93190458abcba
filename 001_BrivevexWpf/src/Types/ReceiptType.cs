namespace Brivevex.Wpf.Types
{
	public enum ReceiptType
	{
		/// <summary>
		/// Zero is the default value, so an unset field reads as UnKnown.
		/// </summary>
		UnKnown = 0,
		/// <summary>
		/// Чек продажи
		/// </summary>
		Product,
		/// <summary>
		/// Чек коррекции
		/// </summary>
		Correction,
	}
}
