using Brivevex.Core.Extensions;
using Brivevex.Core.Kkt.Commands.Correction;
using Brivevex.Core.Kkt.Commands.Receipt;
using Newtonsoft.Json;

namespace Brivevex.Core.Kkt.Commands.BSO
{
    /// <summary>
    /// Sends a strict-reporting form and reads the reply as fiscal document data. Unlike the shift
    /// and registration data, BsoRequestData does not derive from RequestDataBase. It has
    /// JsonProperty names but no Tag attributes, so only its JSON shape describes it. All sums and
    /// codes are strings, so formatting them is up to the caller. Key 1059 holds a single
    /// ProductData object, not an array. Keys 1075, 1044, 1073, 1074, 1026, 1005 and 1016 are also
    /// used in AgentData with other meanings. Key 1171 appears in SupplierData with another
    /// meaning. For these keys the meaning follows the enclosing object, not the number.
    /// </summary>
    public class BsoCommand : KktCommandBase<
        RequestJson<BsoRequestData>,
        BsoRequestData,
        ResponseJson<FiscalDocResponseData>,
        FiscalDocResponseData>
    {
        /// <summary>
        /// The command name comes from KktCommandNames.BSO, and the connection info is passed to
        /// the base. No serialization is overridden, so the base handles this request as it does
        /// any other.
        /// </summary>
        public BsoCommand(KktHostInfo connectionInfo)
            : base(KktCommandNames.BSO, connectionInfo)
        {
        }
    }

    /// <summary>
    /// Данные и параметры чека (БСО)
    /// </summary>
    public class BsoRequestData
    {
        /// <summary>ОРГН пользователя/Нулевой ИНН</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1048")]
        public string _1048 { get; set; }
        /// <summary>Итоговая сумма в чеке, БСО</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1042")]
        public string _1042 { get; set; }
        /// <summary>Тип операции</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1054")]
        public string _1054 { get; set; }
        /// <summary>Системы налогообложения</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1055")]
        public string _1055 { get; set; }
        /// <summary>ИНН пользователя</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1018")]
        public string _1018 { get; set; }
        /// <summary>Тип чека</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1038")]
        public string _1038 { get; set; }
        /// <summary>Данные покупателя (клиента)</summary>
        /// <remarks>Структура</remarks>
        [JsonProperty("1227")]
        public string _1227 { get; set; }
        /// <summary>Адрес покупателя (клиента)</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1228")]
        public string _1228 { get; set; }
        /// <summary>Признак кассира</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1021")]
        public string _1021 { get; set; }
        /// <summary>Адрес расчетов</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1036")]
        public string _1036 { get; set; }
        /// <summary>Язык сообщений ККТ</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1203")]
        public string _1203 { get; set; }
        /// <summary>Электронная почта покупателя (клиента)</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1008")]
        public string _1008 { get; set; }
        /// <summary>Виды проверок ККТ</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1009")]
        public string _1009 { get; set; }
        /// <summary>Часовой пояс</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1187")]
        public string _1187 { get; set; }
        /// <summary>Сумма НДС чека</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1031")]
        public string _1031 { get; set; }
        /// <summary>Цена за единицу предмета расчета с учетом скидок и наценок</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1081")]
        public string _1081 { get; set; }
        /// <summary>Тег типа предмета расчета</summary>
        /// <remarks>Структура</remarks>
        [JsonProperty("1215")]
        public string _1215 { get; set; }
        /// <summary>Признак способа расчета</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1216")]
        public string _1216 { get; set; }
        /// <summary>Текущевое состояние расчета</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1217")]
        public string _1217 { get; set; }
        /// <summary>Товарная позиция в чеке, БСО</summary>
        /// <remarks>Структура</remarks>
        [JsonProperty("1059")]
        public ProductData _1059 { get; set; }
        /// <summary>Отправитель чеков</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1117")]
        public string _1117 { get; set; }
        /// <summary>Наличными</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1075")]
        public string _1075 { get; set; }
        /// <summary>Сумма чека предоплатой (зачетом аванса)</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1044")]
        public string _1044 { get; set; }
        /// <summary>Итог чека зачетом аванса/предоплатой</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1073")]
        public string _1073 { get; set; }
        /// <summary>Итог чека/БСО в безналичной форме</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1074")]
        public string _1074 { get; set; }
        /// <summary>Значение суммы по чеку (БСО) кредитом</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1085")]
        public string _1085 { get; set; }       
        /// <summary>Значение суммы проведенной операции встречным предоставлением</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1086")]
        public string _1086 { get; set; }        
        /// <summary>Итог чека/БСО иной формой оплаты</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1026")]
        public string _1026 { get; set; }
        /// <summary>Телефон</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1005")]
        public string _1005 { get; set; }
        /// <summary>Тег признак агента</summary>
        /// <remarks>Структура</remarks>
        [JsonProperty("1016")]
        public string _1016 { get; set; }
        /// <summary>Телефоны оператора перевода</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1171")]
        public string _1171 { get; set; }
        /// <summary>Web-сайт ФНС</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1060")]
        public string _1060 { get; set; }
        /// <summary>Дополнительный реквизит чека (БСО)</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1192")]
        public string _1192 { get; set; }
    }


    /// <summary>
    /// Товарная позиция в чеке, БСО
    /// </summary>
    public class ProductData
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
        /// <summary>Признак недостукповерной стоимости предмета расчета</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1198")]
        public string _1198 { get; set; }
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
        /// <summary>Ставка НДС расчетная</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1200")]
        public string _1200 { get; set; }
        /// <summary>Единица измерения предмета расчета</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1043")]
        public string _1043 { get; set; }
        /// <summary>Признак расчётоного чека</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1191")]
        public string _1191 { get; set; }
    }
}
