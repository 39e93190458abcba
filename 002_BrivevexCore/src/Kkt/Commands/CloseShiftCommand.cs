namespace Brivevex.Core.Kkt.Commands
{
    public class CloseShiftCommand : KktCommandBase<
        RequestJson<CloseShiftRequestData>, 
        CloseShiftRequestData,
        ResponseJson<FiscalDocResponseData>,
        FiscalDocResponseData>
    {
        public CloseShiftCommand(KktHostInfo connectionInfo) : base(KktCommandNames.CLOSE_SHIFT, connectionInfo)
        {
        }
    }

    /// <summary>
    /// The same fields as CloseFnRequestData but with no Tag attributes and no base class, so these
    /// fields can't be set by tag number.
    /// </summary>
    public class CloseShiftRequestData
    {
        /// <summary>
        /// 1021 ФИО кассира
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1021")]
        public string _1021 { get; set; }

        /// <summary>
        /// 1203 ИНН кассира
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1203")]
        public string _1203 { get; set; }

        /// <summary>
        /// Наименование пользователя
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1048")]
        public string _1048 { get; set; }

        /// <summary>
        /// 1018 ИНН пользователя
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1018")]
        public string _1018 { get; set; }

        /// <summary>
        /// 1009 Адрес рассчетов
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1009")]
        public string _1009 { get; set; }

        /// <summary>
        /// 1187 Место осуществления расчетов
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1187")]
        public string _1187 { get; set; }


        /// <summary>
        /// 1012	Время (дата/время автомата)
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1012")]
        public string _1012 { get; set; }

        /// <summary>
        /// 1209 Дополнительный реквизит пользователя, Дополнительный реквизит чека
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1209")]
        public string _1209 { get; set; }

    }
}
