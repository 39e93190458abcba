/*
 * Chooses the caption for an edit window's action button from a Types.WindowState value. Edit, Add
 * and Delete each have their own caption; null, text that does not parse, any other member and any
 * exception all fall back to the Edit caption.
 */
using NLog;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Brivevex.Wpf.Converters
{
    public class EditWindowButtonTextConverter : IValueConverter
    {
        private static ILogger Logger = LogManager.GetLogger("EditWindowButtonTextConverter");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null)
                {
                    return "Изменить";
                }

                // The mode comes as its enum value or as the member's name; both parse by name.
                if (Enum.TryParse(value.ToString(), out Types.WindowState type))
                {
                    // Enum.TryParse also accepts numeric text, so "1" parses to whichever member
                    // has the value 1, and a number with no member, such as "99", still parses and
                    // reaches the default case.
                    switch (type)
                    {
                        case Types.WindowState.Edit:
                            return "Изменить";

                        case Types.WindowState.Add:
                            return "Добавить";

                        case Types.WindowState.Delete:
                            return "Удалить";

                        default:
                            break;
                    }
                }

                // Reached for unparsable text and for parsed values outside the three cases, which
                // makes the Edit caption the overall default.
                return "Изменить";
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{nameof(EditWindowButtonTextConverter)} Convert exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                return "Изменить";
            }
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                throw new NotImplementedException();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{nameof(EditWindowButtonTextConverter)} ConvertBack exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                return 0M;
            }
        }
    }
}
