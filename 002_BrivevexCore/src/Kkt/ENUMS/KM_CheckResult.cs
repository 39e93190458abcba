namespace Brivevex.Core.Kkt.ENUMS
{
    public enum KM_CheckResult
    {
        /// <summary>
        /// UnKnown carries no EnumTagValue, so it has no tag string.
        /// </summary>
        UnKnown = 0,

        /// <summary>
        /// Проверка КМ не выполняется. Проверка КМ в ОИСМ не выполняется.
        /// </summary>
        [EnumTagValue("0")]
        KM_UnKnown_OISM_UnKnown = 1,
        /// <summary>
        /// Проверка КМ не выполняется. Проверка КМ в ОИСМ выполнена с ошибкой.
        /// </summary>
        [EnumTagValue("1")]
        KM_Failed_OISM_UnKnown = 2,
        /// <summary>
        ///  Проверка КМ не выполняется. Проверка КМ в ОИСМ выполнена без ошибки.
        /// </summary>
        [EnumTagValue("3")]
        KM_Success_OISM_UnKnown = 3,


        /// <summary>
        /// Проверка КМ выполнена с ошибкой. Проверка КМ в ОИСМ выполнена с ошибкой
        /// </summary>
        [EnumTagValue("5")]
        KM_Failed_OISM_Wrong = 4,
        /// <summary>
        /// Проверка КМ выполнена без ошибки. Проверка КМ в ОИСМ выполнена с ошибкой
        /// </summary>
        [EnumTagValue("7")]
        KM_SUccess_OISM_Wrong = 5,
        /// <summary>
        /// Проверка КМ выполнена без ошибки. Проверка КМ в ОИСМ выполнена без ошибки
        /// </summary>
        [EnumTagValue("15")]
        KM_SUccess_OISM_Success = 6,

        /// <summary>
        /// These three members follow the same tag pattern as the earlier ones, but their tags
        /// start at 16.
        /// </summary>
        [EnumTagValue("16")]
        Auto_KM_UnKnown_OISM_UnKnown = 7,
        [EnumTagValue("17")]
        Auto_KM_Failed_OISM_UnKnown = 8,
        [EnumTagValue("19")]
        Auto_KM_Success_OISM_UnKnown = 9
    }

}
