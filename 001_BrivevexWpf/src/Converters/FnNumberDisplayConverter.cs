/*
 * Prefixes a number string with "№ " for display. Null, empty and non-string values give a fixed
 * not-found text, and the catch returns the same text.
 */
using NLog;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Brivevex.Wpf.Converters
{
    public class FnNumberDisplayConverter : IValueConverter
    {
        private static ILogger Logger = LogManager.GetLogger("FnNumberDisplayConverter");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // as returns null for a non-string such as a long, so a numeric value also shows
                // the not-found text instead of being formatted.
                string fnNumber = value as string;

                if (string.IsNullOrEmpty(fnNumber))
                {
                    return "Не найден";
                }

                // Example: "12345" becomes "№ 12345".
                return $"№ {fnNumber}";
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{nameof(FnNumberDisplayConverter)} Convert exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                return "Не найден";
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
                Logger.Error(ex, $"{nameof(FnNumberDisplayConverter)} ConvertBack exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                return 0M;
            }
        }
    }
}
