/*
 * Turns an amount held as a string of digits into ruble and kopeck text, treating the last two
 * characters as kopecks. Null, empty and non-string values give an empty string, and any failure
 * is logged and replaced by a fixed fallback text.
 */
using NLog;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Brivevex.Wpf.Converters
{
    public class DocDisplaySummConverter : IValueConverter
    {
        private static ILogger Logger = LogManager.GetLogger("DocDisplaySummConverter");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null)
                {
                    return string.Empty;
                }

                // A non-string value such as a number becomes null through as, so it yields an
                // empty string rather than an exception.
                string paymentSumm = value as string;

                if (string.IsNullOrEmpty(paymentSumm))
                {
                    return string.Empty;
                }

                // Splits off the last two characters: "12345" gives "123 руб. 45 коп.". A
                // one-character string makes the first Substring length negative, which throws
                // ArgumentOutOfRangeException and ends in the catch.
                return paymentSumm.Substring(0, paymentSumm.Length - 2) + " руб. " + paymentSumm.Substring(paymentSumm.Length - 2, 2) + " коп.";
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{nameof(DocDisplaySummConverter)} Convert exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                return "Не определено";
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
                Logger.Error(ex, $"{nameof(DocDisplaySummConverter)} ConvertBack exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                return 0M;
            }
        }
    }
}
