using Brivevex.Core.Constants;
using Brivevex.Core.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brivevex.Core.Kkt.Commands.OpenShift
{
    /// <summary>
    /// The reply is read as fiscal document data, the same response type as the BSO command.
    /// </summary>
    public class OpenShiftCommand : KktCommandBase<
        RequestJson<OpenShiftRequestData>,
        OpenShiftRequestData,
        ResponseJson<FiscalDocResponseData>,
        FiscalDocResponseData>
    {
        public OpenShiftCommand(KktHostInfo connectionInfo)
            : base(KktCommandNames.OPEN_SHIFT, connectionInfo)
        {
        }


        public bool OverrideKktTime { get; set; } = true;

        /// <summary>
        /// Adds nothing to the base serialization, so the result is exactly what the base produces.
        /// </summary>
        public override JObject SerializeRequest(RequestJson<OpenShiftRequestData> request)
        {
            return base.SerializeRequest(request);
        }
    }

    /// <summary>
    /// Each property is written with its tag number as the JSON key, and the Tag attribute repeats
    /// that number. Keep the two equal when editing. Unset properties stay null.
    /// </summary>
    public class OpenShiftRequestData : RequestDataBase
    {
        /// <summary>Признак кассира</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1021")]
        [Tag(1021)]
        public string _1021 { get; set; }           // Признак кассира

        /// <summary>Язык сообщений ККТ</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1203")]
        [Tag(1203)]
        public string _1203 { get; set; }           // Язык сообщений ККТ

        /// <summary>ОРГН пользователя/Нулевой ИНН</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1048")]
        [Tag(1048)]
        public string _1048 { get; set; }           // ОРГН пользователя

        /// <summary>ИНН пользователя</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1018")]
        [Tag(1018)]
        public string _1018 { get; set; }           // ИНН пользователя

        /// <summary>Признак печати на бумажную ленту</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1009")]
        [Tag(1009)]
        public string _1009 { get; set; }           // Признак печати на бумажную ленту

        /// <summary>Часовой пояс</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1187")]
        [Tag(1187)]
        public string _1187 { get; set; }           // Часовой пояс

        /// <summary>Дата, время формирования клише на бумаге</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1012")]
        [Tag(1012)]
        public string _1012 { get; set; }           // Дата, время формирования клише на бумаге

        /// <summary>Признак ККТ для расчетов в сети Интернет</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1209")]
        [Tag(1209)]
        public string _1209 { get; set; }           // Признак ККТ для расчетов в сети Интернет
    }
}
