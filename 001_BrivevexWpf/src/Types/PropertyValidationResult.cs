namespace Brivevex.Wpf.Types
{
	public enum PropertyValidationResult
	{
		/// <summary>
		/// Zero is the default value, so an unchecked result reads as UnKnown.
		/// </summary>
		UnKnown = 0,
		/// <summary>
		/// успешное проведения проверки
		/// </summary>
		Valid,
		/// <summary>
		/// не прошедшие успешно
		/// </summary>
		NonValid,
		/// <summary>
		/// не были проверены на валидность
		/// </summary>
		Skip,
		/// <summary>
		/// ошибка при проверке на перерегистратора
		/// </summary>
		Error,
	}
}
