namespace Brivevex.Wpf.Types
{
	/// <summary>
	/// Система налогообложения.
	/// </summary>
	public enum TaxationType
	{
		/// <summary>
		/// неизвестный тип
		/// </summary>
		UnKnown, 

		/// <summary>
		/// применяемые в расчетах налоги
		/// </summary>
		Common, 

		/// <summary>
		/// упрощенная система налогообложения
		/// </summary>
		Simple, 

		/// <summary>
		/// упрощенная система налогообложения без расходов
		/// </summary>
		SimpleWithoutExpens, 

		/// <summary>
		/// единый налог на вмененный доход
		/// </summary>
		ENVD, 

		/// <summary>
		/// единый сельскохозяйственный налог
		/// </summary>
		FarmTax, 

		/// <summary>
		/// патентная система налогообложения
		/// </summary>
		Patent, 
	}
}
