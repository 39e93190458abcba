using Brivevex.Core.Enums;
using Brivevex.Core.Extensions;
using Newtonsoft.Json;

namespace Brivevex.Core.Kkt.Commands.Receipt
{
    /// <summary>
    /// Keys 1075, 1044, 1073, 1074, 1026, 1005 and 1016 also appear in BsoRequestData with
    /// payment-sum and other meanings. The meaning depends on the enclosing object. This object
    /// sits under key 1223 of a product position.
    /// </summary>
    public class AgentData
    {
        /// <summary>Операция платежного агента</summary>
        /// <remarks>Структура</remarks>
        [JsonProperty("1075")]
        public string _1075 { get; set; }       // Операция платежного агента
        /// <summary>Телефон платежного агента</summary>
        /// <remarks>Структура</remarks>
        [JsonProperty("1044")]
        public string _1044 { get; set; }       // Телефон платежного агента
        /// <summary>Операция банковского платежного агента</summary>
        /// <remarks>Структура</remarks>
        [JsonProperty("1073")]
        public string _1073 { get; set; }       // Операция банковского платежного агента
        /// <summary>Телефон банковского платежного агента</summary>
        /// <remarks>Структура</remarks>
        [JsonProperty("1074")]
        public string _1074 { get; set; }       // Телефон банковского платежного агента
        /// <summary>Телефон оператора по приёму платежей</summary>
        /// <remarks>Структура</remarks>
        [JsonProperty("1026")]
        public string _1026 { get; set; }       // Телефон оператора по приёму платежей
        /// <summary>ИНН оператора перевода</summary>
        /// <remarks>Структура</remarks>
        [JsonProperty("1005")]
        public string _1005 { get; set; }       // ИНН оператора перевода
        /// <summary>Наименование оператора по приёму платежей</summary>
        /// <remarks>Структура</remarks>
        [JsonProperty("1016")]
        public string _1016 { get; set; }       // Наименование оператора по приёму платежей
    }
}
