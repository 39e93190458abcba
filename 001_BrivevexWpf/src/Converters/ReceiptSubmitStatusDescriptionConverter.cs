/*
 * Gives a progress caption for a ReceiptBuildingStatus: CheckingMark and BuildingCheck each have
 * their own text and every other state gets an empty string.
 * ReceiptSubmitStatusVisibilityConverter shows its element for exactly these same two states, so
 * the caption is non-empty only while that element is visible.
 */
using NLog;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Brivevex.Wpf.Converters
{
    public class ReceiptSubmitStatusDescriptionConverter : IValueConverter
    {
        private static ILogger Logger = LogManager.GetLogger("ReceiptSubmitStatusDescriptionConverter");


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null)
                {
                    return string.Empty;
                }

                // Unboxing throws for a value of an unrelated type; that is logged and an empty
                // string is returned.
                switch ((Types.ReceiptBuildingStatus)value)
                {
                    case Wpf.Types.ReceiptBuildingStatus.CheckingMark:
                        return "Проверяем КМ в ЦРПТ";

                    case Wpf.Types.ReceiptBuildingStatus.BuildingCheck:
                        return "Формируем чек";

                    default:
                        break;
                }

                // Empty rather than null, so a text target keeps a string value and shows nothing.
                return string.Empty;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{nameof(ReceiptSubmitStatusDescriptionConverter)} Convert exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                return string.Empty;
            }
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Reverse conversion always throws inside its own try, so each call only logs and
                // returns a decimal zero.
                throw new NotImplementedException();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{nameof(ReceiptSubmitStatusDescriptionConverter)} ConvertBack exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                return 0M;
            }
        }
    }
}
