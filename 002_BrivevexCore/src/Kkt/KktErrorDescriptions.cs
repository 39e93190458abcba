using System.Collections.Generic;
using Brivevex.Core.Constants;
using Newtonsoft.Json.Linq;

namespace Brivevex.Core.Kkt
{
    /// <summary>
    /// Turns a failure reply of the register into the description of its error: the RESULT the
    /// device named, and the FN's own error code where the FN refused the command.
    /// </summary>
    public static class KktErrorDescriptions
    {
        private static readonly Dictionary<string, string> m_Descriptions = new Dictionary<string, string>
        {
            { "ERROR", "Ошибка выполнения команды" },
            { "FN_TIMEOUT", "ФН не ответил вовремя" },
            { "FN_ERROR", "ФН отказал в выполнении команды" },
            { "UNKNOWN_COMMAND", "Неизвестная команда" },
            { "WRONG_DATA", "Неверные данные команды" },
            { "SHIFT_CLOSED", "Смена закрыта" },
            { "SHIFT_OPENED", "Смена открыта" },
            { "KKT_REGISTERED", "ККТ уже зарегистрирована" },
            { "KKT_NOT_REGISTERED", "ККТ не зарегистрирована" },
            { "FN_CLOSED", "Фискальный режим ФН закрыт" },
            { "DOC_NOT_FOUND", "Документ не найден" },
        };

        /// <summary>
        /// Null where the reply is no failure of the device (no reply, or RESULT is OK).
        /// </summary>
        public static string TryGetKktErrorDescription(object reply)
        {
            var json = reply as JObject;
            string result = json?["RESULT"]?.ToString();
            if (string.IsNullOrEmpty(result) || result == KktConstants.SuccessfullResult)
                return null;

            string description = m_Descriptions.TryGetValue(result, out var known) ? known : result;
            string fnError = (json["DATA"] as JObject)?["FN_COMMAND_ERROR"]?.ToString();
            return string.IsNullOrEmpty(fnError) ? description : description + " (код ошибки ФН: " + fnError + ")";
        }
    }
}
