/*
 * Static lookup from a fiscal tag number to a TagInfo carrying its display name. The table is
 * built once when the class is first used and is only read afterwards. Each key equals the Number
 * stored in its entry, so the key and the entry's Number agree. Numbers absent from the table,
 * such as the 2000-series tags used by CHECK_MC, get null rather than an exception.
 */
using System.Collections.Generic;

namespace Brivevex.Core.Kkt
{
	public static class TagRepository
	{
		/// <summary>
		/// Keys and Number values must stay equal when entries are added; FirstOrDefault returns
		/// the entry without checking them. Some names repeat: 1192 and 1209 share the same display
		/// name, so a name alone does not identify a tag. Entries are created with settable
		/// properties, and the same instance is handed to every caller, so changing a returned
		/// TagInfo changes it for all later lookups. Adding a duplicate key makes the initializer
		/// throw, which fails the type's static initialization.
		/// </summary>
		private static readonly Dictionary<int, TagInfo> m_tags = new Dictionary<int, TagInfo>()
		{
			{ 1001, new TagInfo(){
				Number = 1001,
				Name = "Признак автоматического режима"
			}},
			{ 1002, new TagInfo(){
				Number = 1002,
				Name = "Признак автономного режима"
			}},
			{ 1005, new TagInfo(){
				Number = 1005,
				Name = "Адрес оператора перевода"
			}},
			{ 1008, new TagInfo(){
				Number = 1008,
				Name = "Телефон или электронный адрес покупателя"
			}},
			{ 1009, new TagInfo(){
				Number = 1009,
				Name = "Адрес осуществления расчетов между пользователем и покупателем"
			}},
			{ 1012, new TagInfo(){
				Number = 1012,
				Name = "Дата и время формирования ФД"
			}},
			{ 1013, new TagInfo(){
				Number = 1013,
				Name = "Заводской номер ККТ"
			}},
			{ 1016, new TagInfo(){
				Number = 1016,
				Name = "ИНН оператора перевода"
			}},
			{ 1017, new TagInfo(){
				Number = 1017,
				Name = "ИНН ОФД"
			}},
			{ 1018, new TagInfo(){
				Number = 1018,
				Name = "ИНН пользователя"
			}},
			{ 1020, new TagInfo(){
				Number = 1020,
				Name = "Сумма расчета с учетом скидок, наценок и НДС"
			}},
			{ 1021, new TagInfo(){
				Number = 1021,
				Name = "ФИО кассира"
			}},
			{ 1026, new TagInfo(){
				Number = 1026,
				Name = "Наименование оператора перевода"
			}},
			{ 1031, new TagInfo(){
				Number = 1031,
				Name = "Сумма по чеку наличными"
			}},
			{ 1036, new TagInfo(){
				Number = 1036,
				Name = "Номер автомата"
			}},
			{ 1037, new TagInfo(){
				Number = 1037,
				Name = "Регистрационный номер ККТ"
			}},
			{ 1038, new TagInfo(){
				Number = 1038,
				Name = "Порядковый номер смены"
			}},
			{ 1040, new TagInfo(){
				Number = 1040,
				Name = "Номер ФД"
			}},
			{ 1041, new TagInfo(){
				Number = 1041,
				Name = "Заводской номер ФН"
			}},
			{ 1042, new TagInfo(){
				Number = 1042,
				Name = "Порядковый номер кассового чека"
			}},
			{ 1044, new TagInfo(){
				Number = 1044,
				Name = "Операция платежного агента"
			}},
			{ 1046, new TagInfo(){
				Number = 1046,
				Name = "Наименование ОФД"
			}},
			{ 1048, new TagInfo(){
				Number = 1048,
				Name = "Наименование пользователя"
			}},
			{ 1054, new TagInfo(){
				Number = 1054,
				Name = "Признак расчета кассового чека"
			}},
			{ 1055, new TagInfo(){
				Number = 1055,
				Name = "Cистема налогообложения"
			}},
			{ 1056, new TagInfo(){
				Number = 1056,
				Name = "Признак шифрования"
			}},
			{ 1057, new TagInfo(){
				Number = 1057,
				Name = "Признак агента"
			}},
			{ 1059, new TagInfo(){
				Number = 1059,
				Name = "Наименование предмета расчета"
			}},
			{ 1060, new TagInfo(){
				Number = 1060,
				Name = "Адрес сайта ФНС"
			}},
			{ 1062, new TagInfo(){
				Number = 1062,
				Name = "Cистемы налогообложения"
			}},
			{ 1073, new TagInfo(){
				Number = 1073,
				Name = "Телефон платежного агента"
			}},
			{ 1074, new TagInfo(){
				Number = 1074,
				Name = "Телефон оператора по приему платежей"
			}},
			{ 1075, new TagInfo(){
				Number = 1075,
				Name = "Телефон оператора перевода"
			}},
			{ 1077, new TagInfo(){
				Number = 1077,
				Name = "Фискальный признак документа"
			}},
			{ 1081, new TagInfo(){
				Number = 1081,
				Name = "Сумма по чеку безналичными"
			}},
			{ 1084, new TagInfo(){
				Number = 1084,
				Name = "Дополнительный реквизит пользователя"
			}},
			{ 1101, new TagInfo(){
				Number = 1101,
				Name = "Код причины перерегистрации"
			}},
			{ 1102, new TagInfo(){
				Number = 1102,
				Name = "Сумма НДС чека по ставке 20%"
			}},
			{ 1103, new TagInfo(){
				Number = 1103,
				Name = "Сумма НДС чека по ставке 10%"
			}},
			{ 1104, new TagInfo(){
				Number = 1104,
				Name = "Сумма НДС чека по ставке 0%"
			}},
			{ 1105, new TagInfo(){
				Number = 1105,
				Name = "Сумма расчета по чеку без НДС"
			}},
			{ 1106, new TagInfo(){
				Number = 1106,
				Name = "Сумма НДС чека по ставке 20/120"
			}},
			{ 1107, new TagInfo(){
				Number = 1107,
				Name = "Сумма НДС чека по ставке 10/110"
			}},
			{ 1108, new TagInfo(){
				Number = 1108,
				Name = "Признак ККТ для расчётов только в интернет"
			}},
			{ 1117, new TagInfo(){
				Number = 1117,
				Name = "Адрес электронной почты отправителя чека"
			}},
			{ 1126, new TagInfo(){
				Number = 1126,
				Name = "Признак проведения лотереи"
			}},
			{ 1171, new TagInfo(){
				Number = 1171,
				Name = "Телефон поставщика"
			}},
			{ 1173, new TagInfo(){
				Number = 1173,
				Name = "Тип коррекции"
			}},
			{ 1174, new TagInfo(){
				Number = 1174,
				Name = "Основание для коррекции"
			}},
			{ 1179, new TagInfo(){
				Number = 1179,
				Name = "Номер документа, основания коррекции"
			}},
			{ 1187, new TagInfo(){
				Number = 1187,
				Name = "Место осуществления расчетов"
			}},
			{ 1188, new TagInfo(){
				Number = 1188,
				Name = "Версия ККТ"
			}},
			{ 1189, new TagInfo(){
				Number = 1189,
				Name = "Версия ФФД ККТ"
			}},
			{ 1190, new TagInfo(){
				Number = 1190,
				Name = "Версия форматов ФД"
			}},
			{ 1192, new TagInfo(){
				Number = 1192,
				Name = "Дополнительный реквизит чека"
			}},
			{ 1193, new TagInfo(){
				Number = 1193,
				Name = "Признак проведения азартных игр"
			}},
			{ 1203, new TagInfo(){
				Number = 1203,
				Name = "ИНН кассира"
			}},
			{ 1205, new TagInfo(){
				Number = 1205,
				Name = "Коды причин изменения сведений о ККТ"
			}},
			{ 1207, new TagInfo(){
				Number = 1207,
				Name = "Признак торговли подакцизными товарами"
			}},
			{ 1209, new TagInfo(){
				Number = 1209,
				Name = "Дополнительный реквизит чека"
			}},
			{ 1213, new TagInfo(){
				Number = 1213,
				Name = "Срок действия ключей фискального признака"
			}},
			{ 1215, new TagInfo(){
				Number = 1215,
				Name = "Сумма по чеку предоплатой"
			}},
			{ 1216, new TagInfo(){
				Number = 1216,
				Name = "Сумма по чеку постоплатой"
			}},
			{ 1217, new TagInfo(){
				Number = 1217,
				Name = "Сумма по чеку встречным предоставлением"
			}},
			{ 1221, new TagInfo(){
				Number = 1221,
				Name = "Признак установки принтера в автомате"
			}},
			{ 1227, new TagInfo(){
				Number = 1227,
				Name = "Наименование покупателя"
			}},
			{ 1228, new TagInfo(){
				Number = 1228,
				Name = "ИНН покупателя"
			}}
		};
		/// <summary>
		/// Looks up by exact number. For example, 1021 returns the entry named for the cashier's
		/// full name, while 1022, a negative number or zero return null because no such key exists.
		/// </summary>
		public static TagInfo FirstOrDefault(int tagNumber)
		{
			// Uses ContainsKey followed by the indexer, so a present key is looked up twice; the
			// result is the same as TryGetValue.
			if (m_tags.ContainsKey(tagNumber))
			{
				return m_tags[tagNumber];
			}

			// Callers must handle null for unknown numbers.
			return null;
		}
	}
}
