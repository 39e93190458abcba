using System;

namespace Brivevex.Core.Kkt.Commands
{
    /// <summary>
    /// Receipt read back from fiscal storage. Only the first six numbered fields carry Tag
    /// attributes; the rest are plain JSON fields.
    /// </summary>
    public class GetReceiptResponseData : ErrorResponseData
    {
        /// <summary>
        /// Номер документа (ФД) FD_ID не хранится в ФН, присваивается еще на этапе формирования(Нумератор документа, уникальное значение).
        /// </summary>
        public string FD_ID { get; set; }

        /// <summary>
        /// код 1031 Сумма по чеку наличными
        /// </summary>
        [Tag(1031)]
        [Newtonsoft.Json.JsonProperty("1031")]
        public string _1031 { get; set; }

        /// <summary>
        /// код 1081 Сумма по чеку безналичными
        /// </summary>
        [Tag(1081)]
        [Newtonsoft.Json.JsonProperty("1081")]
        public string _1081 { get; set; }
        
        /// <summary>
        /// код 1215 Сумма по чеку предоплатой
        /// </summary>
        [Tag(1215)]
        [Newtonsoft.Json.JsonProperty("1215")]
        public string _1215 { get; set; }
        
        /// <summary>
        /// код 1216 Сумма по чеку постоплатой
        /// </summary>
        [Tag(1216)]
        [Newtonsoft.Json.JsonProperty("1216")]
        public string _1216 { get; set; }
        
        /// <summary>
        /// код 1217 Сумма по чеку встречным предоставлением
        /// </summary>
        [Tag(1217)]
        [Newtonsoft.Json.JsonProperty("1217")]
        public string _1217 { get; set; }

        /// <summary>
        /// код 1012 Время (дата/время автомата)
        /// </summary>
        [Tag(1012)]
        [Newtonsoft.Json.JsonProperty("1012")]
        public string _1012 { get; set; }


        /// <summary>
        /// Тип документа
        /// Код 0x92 приход (расход при покупке)
        /// Код 0x94 расход (расход при возврате)
        /// </summary>
        [Newtonsoft.Json.JsonProperty("TYPE")]
        public string Type { get; set; }

        /// <summary>
        /// A separate field from TLV_DOC_SIZE in the base class.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("DOC_TLV_SIZE")]
        public string DocTlvSize { get; set; }

        /// <summary>
        /// Фискальный признак документа, присваеваемый Фн при фискализации
        /// </summary>
        [Newtonsoft.Json.JsonProperty("FPD")]
        public string Fpd { get; set; }

        /// <summary>
        /// Битовый массив режимов работы ККТ:
        /// Бит 0 – Автоматический режим
        /// Бит 1 – Автономный режим
        /// Бит 2 – Применение в сфере услуг
        /// Бит 3 – Режим Биржи (Согласно ФЗ от 22.05.2003 № 54-ФЗ используется в случае, если все расчёты производятся в ходе биржевых торгов)
        /// Бит 4 – Применение в сфере общепита
        /// Бит 5 – Режим работы без приёма платежей в бумажном виде в ФФД 1.2
        /// Бит 6 – Режим подтверждения оплаты чека в ИПТ
        /// Бит 7 – Использование расширенного признака формы расчётов в ФФД 1.2
        /// </summary>
        [Newtonsoft.Json.JsonProperty("MODE")]
        public string[] Mode { get; set; }

        /// <summary>
        /// Размер данных документа согласно ТЛВ, поданных в команде формирования документа
        /// </summary>
        [Newtonsoft.Json.JsonProperty("READ_SIZE")]
        public string ReadSize { get; set; }

        /// <summary>
        /// код 1005 Адрес оператора перевода
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1005")]
        public string MoneyOperatorAddress { get; set; }

        /// <summary>
        /// код 1008 Телефон или электронный адрес покупателя
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1008")]
        public string BuyerContact { get; set; }

        /// <summary>
        /// код 1009 Адрес осуществления расчетов между пользователем и покупателем
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1009")]
        public string CalculationAddress { get; set; }

        /// <summary>
        /// код 1016 ИНН оператора перевода
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1016")]
        public string MoneyOperatorInn { get; set; }

        /// <summary>
        /// код 1018 ИНН пользователя
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1018")]
        public string UserInn { get; set; }

        /// <summary>
        /// код 1020 Сумма расчета с учетом скидок, наценок и НДС
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1020")]
        public string AmountTotal { get; set; }

        /// <summary>
        /// код 1021 ФИО кассира
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1021")]
        public string Operator { get; set; }

        /// <summary>
        /// код 1026 Наименование оператора перевода
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1026")]
        public string MoneyOperatorName { get; set; }

        /// <summary>
        /// код 1037 Регистрационный номер ККТ
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1037")]
        public string KktRegNumber { get; set; }

        /// <summary>
        /// код 1038 Порядковый номер смены
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1038")]
        public string ShiftNumber { get; set; }

        /// <summary>
        /// код 1041 Заводской номер ФН
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1041")]
        public string FnFactoryNumber { get; set; }

        /// <summary>
        /// код 1042 Порядковый номер кассового чека
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1042")]
        public string ReceiptNumber { get; set; }

        /// <summary>
        /// код 1044 Операция платежного агента
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1044")]
        public string PaymentAgentOperation { get; set; }
        
        /// <summary>
        /// код 1048 Наименование пользователя
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1048")]
        public string UserName { get; set; }

        /// <summary>
        /// код 1055 Системы налогообложения
        /// Битовый массив, для применения указанных в нём СНО должен быть установлен соответствующий бит:
        /// Бит 0 (Общая) — общая система налогообложения
        /// Бит 1 (Упрощённая доход) — упрощённая система налогообложения на основе выбранного налогоплательщиком объекта налогообложения "Доходы"
        /// Бит 2 (Упрощённая доход минус расход) — упрощённая система налогообложения на основе выбранного налогоплательщиком объекта: "Доходы, уменьшенные на величину расходов"
        /// Бит 3 (Единый налог на вменённый доход) — единый налог на вменённый доход для отдельных видов деятельности
        /// Бит 4 (Единый сельскохозяйственный) — единый сельскохозяйственный налог
        /// Бит 5 (Патент) — патентная система налогообложения
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1055")]
        public string[] ReceiptTaxationType { get; set; }

        /// <summary>
        /// код 1057 Признак агента
        /// Битовый массив. Где каждый бит отвечает за признак агента. Для применения указанных в нём признаков должен быть установлен соответствующий бит:
        /// Бит 0 – Банковский пл. агент
        /// Бит 1 – Банковский пл. Субагент
        /// Бит 2 – Пл. Агент
        /// Бит 3 – Пл. Субагент
        /// Бит 4 – Поверенный
        /// Бит 5 – Комиссионер
        /// Бит 6 – Агент
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1057")]
        public string[] ModePaymentAgent { get; set; }

        /// <summary>
        /// код 1059 Таблица реквизита «Предмет расчета» с признаком «Товар» код 1212
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1059")]
        public ProductData[] ProductDetail { get; set; }

        /// <summary>
        /// код 1060 Адрес сайта ФНС
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1060")]
        public string TaxAuthoritySite { get; set; }

        /// <summary>
        /// код 1073 Телефон платежного агента
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1073")]
        public string PaymentAgentPhone { get; set; }

        /// <summary>
        /// код 1074 Телефон оператора по приему платежей
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1074")]
        public string PaymentReceiveAgentPhone { get; set; }

        /// <summary>
        /// код 1075 Телефон оператора перевода
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1075")]
        public string MoneyOperatorPhone { get; set; }

        /// <summary>
        /// код 1084 Таблица реквизита «Дополнительный реквизит пользователя»
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1084")]
        public AdditionalTag[] ExtraProperty { get; set; }

        /// <summary>
        /// код 1103 Сумма НДС чека по ставке 10%
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1103")]
        public string NdsReceipt10TotalSum { get; set; }

        /// <summary>
        /// код 1117 Адрес электронной почты отправителя чека
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1117")]
        public string SenderAddress { get; set; }

        /// <summary>
        /// код 1171 Телефон поставщика
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1171")]
        public string SupplierPhone { get; set; }

        /// <summary>
        /// код 1187 Место осуществления расчетов
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1187")]
        public string CalculationPlace { get; set; }

        /// <summary>
        /// код 1188 Версия ККТ
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1188")]
        public string KktVersionName { get; set; }

        /// <summary>
        /// код 1189 Версия ФФД ККТ
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1189")]
        public string FormatVersionKkt { get; set; }
        
        /// <summary>
        /// код 1192 Дополнительный реквизит чека (БСО)
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1192")]
        public string ReceiptAdditionalRequisite { get; set; }

        /// <summary>
        /// код 1203 ИНН кассира
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1203")]
        public string OperatorInn { get; set; }

        /// <summary>
        /// код 1209 Версия форматов ФД
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1209")]
        public string FormatVersion { get; set; }

        /// <summary>
        /// код 1227 Наименование покупателя
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1227")]
        public string Buyer { get; set; }

        /// <summary>
        /// код 1228 ИНН покупателя
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1228")]
        public string BuyerInn { get; set; }
    }
}
