using System.ComponentModel.DataAnnotations;
using Brivevex.Core.Helpers;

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
