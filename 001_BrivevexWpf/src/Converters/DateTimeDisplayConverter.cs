/*
 * Formats a bound DateTime for display, using the Format property as a .NET format string when it
 * is set and the parameterless ToString otherwise, which follows the thread's current culture
 * rather than the culture argument. Null gives null, and a value that cannot be unboxed to
 * DateTime is logged and also gives null.
 */
using NLog;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Brivevex.Wpf.Converters
{
    public class DateTimeDisplayConverter : IValueConverter
    {
        private static ILogger Logger = LogManager.GetLogger("DateTimeDisplayConverter");

        /// <summary>
        /// Standard or custom DateTime format string; for example "HH:mm" renders a quarter past
        /// two in the afternoon as 14:15.
        /// </summary>
        public string Format { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null)
                {
                    return null;
                }

                // Unboxing needs an exact DateTime, so a string or a DateTimeOffset throws
                // InvalidCastException, which is caught and logged below.
                var dateTime = (DateTime)value;

                if (string.IsNullOrEmpty(Format))
                {
                    return dateTime.ToString();
                }

                return dateTime.ToString(Format);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{nameof(DateTimeDisplayConverter)} Convert exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Reverse conversion is not supported: the exception is raised and caught at once,
                // so each call only logs it and returns a decimal zero.
                throw new NotImplementedException();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{nameof(DateTimeDisplayConverter)} ConvertBack exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                return 0M;
            }
        }
    }
}
