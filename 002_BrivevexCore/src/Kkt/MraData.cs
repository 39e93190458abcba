using Brivevex.Core.Extensions;
using Newtonsoft.Json;

namespace Brivevex.Core.Kkt
{
    /// <summary>
    /// Members have no explicit values, so they count from 0 in declaration order. Reordering or
    /// inserting members changes the stored numbers. The names match the KktFlags._1057 strings, so
    /// conversion by name needs both spelled alike.
    /// </summary>
    public enum AGENT
    {
        /// <summary>
        /// Операция банковского платежного агента
        /// </summary>
        BANK_PAY_AGENT,
        /// <summary>
        /// Операция банковского платежного субагента
        /// </summary>
        BANK_PAY_SUBAGENT,
        /// <summary>
        /// Операция платежного агента
        /// </summary>
        PAY_AGENT,
        /// <summary>
        /// Операция платежного субагента
        /// </summary>
        PAY_SUBAGENT,
        /// <summary>
        /// Поверенный
        /// </summary>
        ATTORNEY,
        /// <summary>
        /// Комиссионер
        /// </summary>
        COMMISSIONAIR,
        /// <summary>
        /// Агент
        /// </summary>
        AGENT
    }

    /// <summary>
    /// Перечень кодов специальных действий, которые могли быть произведены по вводу данных о ККТ, в кодировке ФНС России.
    /// </summary>
    public enum EDIT_KKT_REASON
    {
        /// <summary>
        /// Была произведена операция по замене ФН.
        /// </summary>
        REPLACE_FN = 1,

        /// <summary>
        /// Была произведена операция по смене оператора фискальных данных (ОФД).
        /// </summary>
        CHANGE_OFD = 2,

        /// <summary>
        /// Была произведена операция по вводу данных, в результатет которой произошло изменение тегов.
        /// </summary>
        CHANGE_TAG = 3,

        /// <summary>
        /// Была произведена операция по вводу данных, в результатет которой произошло изменение свойств ККТ по использованию зашифрованных каналов связи по все или указанным настроенным ОФД, по поддержке режима БСО, принтера, автомата, интернета, иезменение часового пояса.
        /// </summary>
        CHANGE_KKT_SETUP = 4
    }
}
