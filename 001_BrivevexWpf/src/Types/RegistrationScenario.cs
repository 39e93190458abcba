using System.ComponentModel.DataAnnotations;

namespace Brivevex.Wpf.Types
{
	/// <summary>
	/// сценарии выполения мастера регистрации
	/// </summary>
	public enum RegistrationScenario
	{
		/// <summary>
		/// регистрация ККТ
		/// </summary>
		Registration,

		/// <summary>
		/// перерегистрация ККТ
		/// </summary>
		ReRegistration,
	}
}
