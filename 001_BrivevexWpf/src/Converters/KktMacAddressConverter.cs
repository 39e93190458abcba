/*
 * Formats a MAC address string for display: text that already holds a colon is passed through,
 * otherwise a colon is put after every second character, and a trailing colon is then trimmed.
 * Null, empty and non-string values give an empty string, as does any exception after it is
 * logged.
 */
using NLog;
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Data;

namespace Brivevex.Wpf.Converters
{
    public class KktMacAddressConverter : IValueConverter
    {
        private static ILogger Logger = LogManager.GetLogger("KktMacAddressConverter");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var macString = value as string;

                if (string.IsNullOrEmpty(macString))
                {
                    return string.Empty;
                }

                StringBuilder builder = new StringBuilder();

                // Any colon marks the text as already formatted, even if separators are uneven;
                // only a trailing colon is removed below.
                if (macString.Contains(":"))
                {
                    builder.Append(macString);
                }
                else
                {
                    // A colon follows each odd index, that is after every pair: "A1B2C3" builds
                    // "A1:B2:C3:". An odd length such as "A1B" gives "A1:B", leaving the last
                    // character alone.
                    for (int i = 0; i < macString.Length; i++)
                    {
                        builder.Append(macString[i]);
                        if (i % 2 > 0)
                        {
                            builder.Append(':');
                        }
                    }
                }

                var mac = builder.ToString();
                // Removes the colon the loop adds after the final pair of an even-length string,
                // and one at the end of pre-formatted input; the string cannot be empty here
                // because the empty case returned earlier.
                if (mac[mac.Length - 1] == ':')
                {
                    mac = mac.Substring(0, mac.Length - 1);
                }

                return mac;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{nameof(KktMacAddressConverter)} Convert exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                return string.Empty;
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
                Logger.Error(ex, $"{nameof(KktMacAddressConverter)} ConvertBack exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                return 0M;
            }
        }
    }
}
