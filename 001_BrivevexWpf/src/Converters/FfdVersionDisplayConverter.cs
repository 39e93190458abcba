/*
 * Turns an FfdVersion into a label for its three known versions, and any other member into an
 * empty string. Null or a value of another type makes the unboxing cast throw; that is logged and
 * null is returned.
 */
using Brivevex.Core.Kkt.ENUMS;
using NLog;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Brivevex.Wpf.Converters
{
    public class FfdVersionDisplayConverter : IValueConverter
    {
        private static ILogger Logger = LogManager.GetLogger("FfdVersionDisplayConverter");

        public string Format { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Null throws NullReferenceException on unboxing and a value of an unrelated type
                // throws InvalidCastException; both end in the catch.
                switch ((FfdVersion)value)
                {
                    case FfdVersion.v_1_05:
                        return "ФФД 1.05";
                    case FfdVersion.v_1_1:
                        return "ФФД 1.1";
                    case FfdVersion.v_1_2:
                        return "ФФД 1.2";
                    default:
                        return string.Empty;

                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{nameof(FfdVersionDisplayConverter)} Convert exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                return null;
            }
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
