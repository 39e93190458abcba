namespace Brivevex.Wpf.Types
{
	public enum PaymentType
	{
		/// <summary>
		/// Zero is the default value, so an unset field reads as UnKnown.
		/// </summary>
		UnKnown = 0, //не определено
		Cash, //наличный расчёт
		Cashless, //безналичный расчет
		PrePayment, //предварительная оплата
		PostPayment, //последующая оплата
		IncomingPayment, //иная форма оплаты
	}
}
