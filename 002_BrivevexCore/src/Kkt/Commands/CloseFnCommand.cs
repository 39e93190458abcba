namespace Brivevex.Core.Kkt.Commands
{
    /// <summary>
    /// Closes the fiscal storage. Returns the resulting fiscal document data.
    /// </summary>
    public class CloseFnCommand : KktCommandBase<
        RequestJson<CloseFnRequestData>,
        CloseFnRequestData,
        ResponseJson<FiscalDocResponseData>,
        FiscalDocResponseData>
    {
        public CloseFnCommand(KktHostInfo connectionInfo) : base(KktCommandNames.CLOSE_FN, connectionInfo)
        {
        }
    }

    /// <summary>
    /// Derives from RequestDataBase, so SetTag can fill these fields by tag number.
    /// </summary>
    public class CloseFnRequestData : RequestDataBase
    {
        /// <summary>
        /// 1021 ФИО кассира
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1021")]
        [Tag(1021)]
        public string _1021 { get; set; }

        /// <summary>
        /// 1203 ИНН кассира
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1203")]
        [Tag(1203)]
        public string _1203 { get; set; }

        /// <summary>
        /// Наименование пользователя
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1048")]
        [Tag(1048)]
        public string _1048 { get; set; }

        /// <summary>
        /// 1018 ИНН пользователя
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1018")]
        [Tag(1018)]
        public string _1018 { get; set; }

        /// <summary>
        /// 1009 Адрес рассчетов
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1009")]
        [Tag(1009)]
        public string _1009 { get; set; }

        /// <summary>
        /// 1187 Место осуществления расчетов
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1187")]
        [Tag(1187)]
        public string _1187 { get; set; }

        /// <summary>
        /// 1012	Время (дата/время автомата)
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1012")]
        [Tag(1012)]
        public string _1012 { get; set; }

        /// <summary>
        /// 1209 Дополнительный реквизит пользователя, Дополнительный реквизит чека
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1209")]
        [Tag(1209)]
        public string _1209 { get; set; }
    }
}
