using Brivevex.Core.Extensions;
using Newtonsoft.Json;

namespace Brivevex.Core.Kkt.Commands
{
    // Структура для передачи данных о регистрации
    public class RegistrationRequestData : RequestDataBase
    {
        /// <summary>ОРГН пользователя/Нулевой ИНН</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1048")]
        [Tag(1048)]
        public string _1048 { get; set; }   // ОРГН пользователя

        /// <summary>ИНН пользователя</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1018")]
        [Tag(1018)]
        public string _1018 { get; set; }   // ИНН пользователя

        /// <summary>Система налогообложения</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1062")]
        [TagArray(1062)]
        public string[] _1062 { get; set; } // Система налогообложения.

        /// <summary>Значение параметра MODE</summary>
        /// <remarks>Процедура</remarks>
        public string[] MODE { get; set; } // Значение параметра MODE.

        /// <summary>Адрес расчетов/почтовый индекс места установки ККТ</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1036")]
        [Tag(1036)]
        public string _1036 { get; set; }   // Адрес расчетов/почтовый индекс места установки ККТ.

        /// <summary>Место расчетов/адрес установки ККТ</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1037")]
        [Tag(1037)]
        public string _1037 { get; set; }   // Место расчетов/место установки ККТ.

        /// <summary>Дополнительная информация пользователя</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1207")]
        [Tag(1207)]
        public string _1207 { get; set; }   // Дополнительная информация пользователя

        /// <summary>Порядок взимания сбора за услуги по приему платежей</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1193")]
        [Tag(1193)]
        public string _1193 { get; set; }   // Порядок взимания сбора за услуги по приему платежей.

        /// <summary>Признак проведения азартных игр</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1126")]
        [Tag(1126)]
        public string _1126 { get; set; }   // Признак проведения азартных игр.

        /// <summary>Признак применения ККТ в сфере услуг</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1057")]
        [TagArray(1057)]
        public string[] _1057 { get; set; } // Признак применения ККТ в сфере услуг.

        /// <summary>Признак работы ККТ по ГО Б/С</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1021")]
        [Tag(1021)]
        public string _1021 { get; set; }   // Признак работы ККТ по ГО Б/С.

        /// <summary>Язык соообщений ККТ</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1203")]
        [Tag(1203)]
        public string _1203 { get; set; }   // Язык соообщений ККТ.

        /// <summary>Виды проверок ККТ</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1009")]
        [Tag(1009)]
        public string _1009 { get; set; }   // Виды проверок ККТ.

        /// <summary>Часовой пояс</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1187")]
        [Tag(1187)]
        public string _1187 { get; set; }   // Часовой пояс.

        /// <summary>Web-сайт ФНС</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1060")]
        [Tag(1060)]
        public string _1060 { get; set; }   // Web-сайт ФНС.

        /// <summary>Отправитель чеков</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1117")]
        [Tag(1117)]
        public string _1117 { get; set; }   // Отправитель чеков.

        /// <summary>Признак шифрования</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1017")]
        [Tag(1017)]
        public string _1017 { get; set; }   // Признак шифрования.

        /// <summary>Регистрационный номер ККТ</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1046")]
        [Tag(1046)]
        public string _1046 { get; set; }   // Регистрационный номер ККТ.

        /// <summary>Заводской номер ФН</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1012")]
        [Tag(1012)]
        public string _1012 { get; set; }   // Заводской номер ФН.

        /// <summary>Признак ККТ для расчетов в сети Интернет</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1209")]
        [Tag(1209)]
        public string _1209 { get; set; }   // Признак ККТ для расчетов в сети Интернет.

        /// <summary>Признак автоматического режима</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1108")]
        [Tag(1108)]
        public string _1108 { get; set; }   // Признак автоматического режима.

        /// <summary>Таймаут закрытия смены</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1002")]
        [Tag(1002)]
        public string _1002 { get; set; }   // Таймаут закрытия смены.

        /// <summary>Автоматическое закрытие смены</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1001")]
        [Tag(1001)]
        public string _1001 { get; set; }   // Автоматическое закрытие смены.

        /// <summary>Признак использования принтера чеков</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1056")]
        [Tag(1056)]
        public string _1056 { get; set; }   // Признак использования принтера чеков.

        /// <summary>Максимальная продолжительность смены</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1101")]
        [Tag(1101)]
        public string _1101 { get; set; }   // Максимальная продолжительность смены.

        /// <summary>Признак необходимости печати чека с формы КС</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1221")]
        [Tag(1221)]
        public string _1221 { get; set; }   // Признак необходимости печати чека с формы КС.

        /// <summary>Значения типов агентов, из которых могут быть выбраны агенты.</summary>
        /// <remarks>Процедура</remarks>
        [JsonProperty("1290")]
        [TagArray(1290)]
        public string[] _1290 { get; set; } // Значения типов агентов, из которых могут быть выбраны агенты.
    }
}
