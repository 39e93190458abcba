using Brivevex.Core.Extensions;
using Brivevex.Core.Kkt.Commands.Receipt;
using Newtonsoft.Json;
using System;

namespace Brivevex.Core.Kkt.Commands.Correction
{
    /// <summary>
    /// Obsolete without the error flag, so existing uses compile with a warning only. It shares
    /// most keys, and the AgentData and SupplierData types, with ProductData in the BSO namespace,
    /// but the two differ. This one has 1031, 1081, 1215, 1216 and 1217 and lacks 1198. Its _1191
    /// is described as a VAT sum, while ProductData uses _1191 for a different field. Moving data
    /// between the two needs a key-by-key check, because copying by property name would carry a
    /// different meaning.
    /// </summary>
    [Obsolete("использовать товарную")]
    public class ProductData_old
    {
        /// <summary>Номенклатура товаров в чеке</summary>
        /// <remarks>Структура</remarks>
        [JsonProperty("1214")]
        public string _1214 { get; set; }

        /// <summary>Коды товаров по маркировке товара в кодировке, предусмотренной РП, и используемой в электронном чеке, сформированном ККТ онлайн-кассы</summary>
        /// <remarks>Структура</remarks>
        [JsonProperty("1212")]
        public string _1212 { get; set; }

        /// <summary>Признак агента</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1222")]
        public string[] _1222 { get; set; }

        /// <summary>Агентские данные</summary>
        /// <remarks>Структура</remarks>
        [JsonProperty("1223")]
        public AgentData _1223 { get; set; }

        /// <summary>Данные поставщика</summary>
        /// <remarks>Структура</remarks>
        [JsonProperty("1224")]
        public SupplierData _1224 { get; set; }

        /// <summary>Страна происхождения товара</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1226")]
        public string _1226 { get; set; }

        /// <summary>Ставка НДС</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1030")]
        public string _1030 { get; set; }

        /// <summary>Количество</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1197")]
        public string _1197 { get; set; }

        /// <summary>Код товара</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1162")]
        public string _1162 { get; set; }

        /// <summary>Буквенный код страны происхождения товара</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1230")]
        public string _1230 { get; set; }

        /// <summary>Цифровой код страны происхождения товара</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1231")]
        public string _1231 { get; set; }

        /// <summary>Номер таможенной декларации</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1079")]
        public string _1079 { get; set; }

        /// <summary>Ед. измерения</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1023")]
        public string _1023 { get; set; }

        /// <summary>Признак способа расчета</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1229")]
        public string _1229 { get; set; }

        /// <summary>Номер товарной позиции</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1199")]
        public string _1199 { get; set; }

        /// <summary>Сумма НДС чека по ставке</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1191")]
        public string _1191 { get; set; }

        /// <summary>Ставка НДС расчетная</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1200")]
        public string _1200 { get; set; }

        /// <summary>Единица измерения предмета расчета</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1043")]
        public string _1043 { get; set; }

        /// <summary>Сумма АКЦИЗ</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1031")]
        public string _1031 { get; set; }

        /// <summary>Цена за единицу предмета расчета с учетом скидок и наценок</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1081")]
        public string _1081 { get; set; }

        /// <summary>Признак способа расчета</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1215")]
        public string _1215 { get; set; }

        /// <summary>Тег типа предмета расчета</summary>
        /// <remarks>Структура</remarks>
        [JsonProperty("1216")]
        public string _1216 { get; set; }

        /// <summary>Признак способа расчета</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1217")]
        public string _1217 { get; set; }
    }
}
