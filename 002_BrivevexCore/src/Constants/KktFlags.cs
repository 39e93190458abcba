namespace Brivevex.Core.Constants
{
    //http://www.consultant.ru/document/cons_doc_LAW_271435/d82a2e23a807609e70bc28a7684a364c89c82c64/
    public static class KktFlags
    {
        #region
        /// <summary>
        /// Values for the string array of tag 1062 in registration data. Several systems may be
        /// listed together.
        /// </summary>
        public static class _1062
        {
            /// <summary>Общая система налогообложения</summary>
            public static readonly string COMMON = "COMMON";
            /// <summary>Упрощенная, Доходы</summary>
            public static readonly string SIMPLIFIED_INCOME = "SIMPLIFIED_INCOME";
            /// <summary>Упрощенная, Доходы минус расходы</summary>
            public static readonly string SIMPLIFIED_INCOME_OUTGO = "SIMPLIFIED_INCOME_OUTGO";
            /// <summary>Единый налог на вмененный доход</summary>
            public static readonly string UTII = "UTII";
            /// <summary>Единый сельскохозяйственный налог</summary>
            public static readonly string SINGLE_AGRI_TAX = "SINGLE_AGRI_TAX";
            /// <summary>Патентная СН</summary>
            public static readonly string PATENT = "PATENT";
        }
        #endregion
        #region Флаги узнавания и установки режимов работы ККТ
        /// <summary>
        /// Values for the MODE array of registration data. That property has no JsonProperty, so it
        /// is written under the name MODE.
        /// </summary>
        public static class MODE
        {
            /// <summary>Режим шифрования</summary>
            public static readonly string ENCODING = "ENCODING";
            /// <summary>Автономный режим</summary>
            public static readonly string AUTONOMOUS = "AUTONOMOUS";
            /// <summary>Авторежим</summary>
            public static readonly string AUTO = "AUTO";
            /// <summary>Режим печати чеков коррекции в обход ОФД</summary>
            public static readonly string SERVICE = "SERVICE";
            /// <summary>Режим работы с БСО</summary>
            public static readonly string BSO_AVAILABLE = "BSO_AVAILABLE";
            /// <summary>Режим ККТ для расчетов в сети Интернет</summary>
            public static readonly string INTERNET = "INTERNET";
        }
        #endregion
        #region
        /// <summary>
        /// Values for tag 1057. The strings equal the member names of the AGENT enum, so ToString()
        /// on a member yields the matching value.
        /// </summary>
        public static class _1057
        {
            /// <summary>Операция банковского платежного агента</summary>
            public static readonly string BANK_PAY_AGENT = "BANK_PAY_AGENT";
            /// <summary>Операция банковского платежного субагента</summary>
            public static readonly string BANK_PAY_SUBAGENT = "BANK_PAY_SUBAGENT";
            /// <summary>Операция платежного агента</summary>
            public static readonly string PAY_AGENT = "PAY_AGENT";
            /// <summary>Операция платежного субагента</summary>
            public static readonly string PAY_SUBAGENT = "PAY_SUBAGENT";
            /// <summary>Поверенный</summary>
            public static readonly string ATTORNEY = "ATTORNEY";
            /// <summary>Комиссионер</summary>
            public static readonly string COMMISSIONAIR = "COMMISSIONAIR";
            /// <summary>Агент</summary>
            public static readonly string AGENT = "AGENT";
        }
        #endregion
    }
}
