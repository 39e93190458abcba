namespace Brivevex.Core.Kkt.Commands
{
    /// <summary>
    /// Agent details. Each field serializes under its tag number as its JSON name.
    /// </summary>
    public class AgentData
    {
        /// <summary>
        /// AGENT_STRING,
        /// Обязательный
        /// Телефон оператора перевода
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1075")]
        public string _1075 { get; set; }

        /// <summary>
        /// AGENT_TYPE,
        /// Обязательный
        /// Операция платежного агента:
        /// 0 — Банковский платежный агент,
        /// 1 — Банковский платежный субагент,
        /// 2 — Платежный агент,
        /// 3 — Платежный субагент,
        /// 4 — Поверенный,
        /// 5 — Комиссионер,
        /// 6 — Агент
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1044")]
        public string _1044 { get; set; }

        /// <summary>
        /// AGENT_STRING,
        /// Обязательный
        /// Телефон платежного агента
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1073")]
        public string _1073 { get; set; }

        /// <summary>
        /// AGENT_STRING,
        /// Обязательный
        /// Телефон оператора по приему платежей
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1074")]
        public string _1074 { get; set; }

        /// <summary>
        /// AGENT_STRING,
        /// Опциональный
        /// Наименование оператора перевода
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1026")]
        public string _1026 { get; set; }

        /// <summary>
        /// AGENT_STRING,
        /// Обязательный
        /// Адрес оператора перевода
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1005")]
        public string _1005 { get; set; }

        /// <summary>
        /// AGENT_INN,
        /// Опциональный
        /// ИНН оператора перевода
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1016")]
        public string _1016 { get; set; }
    }
}
