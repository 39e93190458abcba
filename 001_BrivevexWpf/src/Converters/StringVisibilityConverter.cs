/*
 * Shows the element only when the bound value is a string with at least one non-whitespace
 * character. Null, empty and whitespace-only strings and any non-string value collapse it.
 */
using NLog;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Brivevex.Wpf.Converters
{
    public class StringVisibilityConverter : IValueConverter
    {
        private static ILogger Logger = LogManager.GetLogger("StringVisibilityConverter");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            try
            {
                // as string turns any non-string, for example an int 5, into null, so it counts as
                // blank and collapses the element; "  " collapses too, while " a " shows.
                if (string.IsNullOrWhiteSpace(value as string))
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{nameof(StringVisibilityConverter)} Convert exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                return Visibility.Collapsed;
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
                Logger.Error(ex, $"{nameof(StringVisibilityConverter)} ConvertBack exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                return 0M;
            }
        }
    }
}
