/*
 * Constant step titles for the registration and re-registration wizards, grouped by scenario. Some
 * titles are repeated as separate constants in both groups, so changing the text in one group
 * leaves the other unchanged.
 */
namespace Brivevex.Wpf.Types
{
	public static class StepsTitles
	{
		public static class RegistrationSteps
		{ 
			public const string OrgParams = "Реквизиты организации";
			public const string KktParams = "Параметры кассы";
			public const string OfdInfo = "Информация об ОФД";
			public const string RegistrationReport = "Отчёт о регистрации";
		}

		public static class ReRegistrationStepsTitles
		{
			public const string SelectReason = "Причина перерегистрации";
			public const string OrgProperties = "Реквизиты организации";
			public const string ReRegistrationReport = "Отчет о перерегистрациии";
			public const string KktProperties = "Параметры кассы";
			public const string OfdInfo = "Информация об ОФД";
			public const string FnInfo = "Информация о ФН";
		}
	}
}
