using Brivevex.Core.Extensions;
using Brivevex.Core.Kkt.Commands.Receipt;
using Newtonsoft.Json;

namespace Brivevex.Core.Kkt.Commands.Correction
{
    /// <summary>
    /// Nested object under key 1174. Its fields have JsonProperty names only, with no Tag
    /// attributes.
    /// </summary>
    public class CorrectionInfo
    {
        /// <summary>Наименование основания для коррекции</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1177")]
        public string _1177 { get; set; }           // Текстовый документ

        /// <summary>Дата документа основания для коррекции чека (БСО)</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1178")]
        public string _1178 { get; set; }

        /// <summary>Номер документа основания для коррекции чека (БСО)</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1179")]
        public string _1179 { get; set; }
    }
    /// <summary>
    /// Key 1179 exists both at this level and inside _1174. They are separate values, so setting
    /// one leaves the other null.
    /// </summary>
    public class CorrectionRequestData : ReceiptRequestData
    {
        /// <summary>Тип коррекции</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1173")]
        [Tag(1173)]
        public string _1173 { get; set; }
        /// <summary>Информация для формирования чека коррекции</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1174")]
        public CorrectionInfo _1174 { get; set; }
        /// <summary>Номер документа основания для коррекции типа реквизита 1173 равного 1 (по предписанию)</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1179")]
        [Tag(1179)]
        public string _1179 { get; set; }
    }
}
