using NLog;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Brivevex.Wpf.Converters
{
    /// <summary>
    /// Maps a window mode to the caption of its action button.
    /// </summary>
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

                // Only the enum member's name as a string is parsed; an enum value that is not a
                // string becomes null and falls through to the edit caption.
                if (Enum.TryParse(value as string, out Types.WindowState type))
                {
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

                // Unknown or unparsable modes show the edit caption, the same as null.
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
