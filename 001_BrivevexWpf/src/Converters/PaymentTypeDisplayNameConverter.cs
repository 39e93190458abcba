/*
 * Turns a Types.PaymentType into display text. The typed Convert overload holds the mapping and
 * can be called from code directly, while the IValueConverter overload handles null, unboxes the
 * value and delegates to it. Members without a case and failed casts both end in the same
 * undetermined text; ConvertBack is not supported and returns null after logging.
 */
using NLog;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Brivevex.Wpf.Converters
{
    public class PaymentTypeDisplayNameConverter : IValueConverter
    {
        private static ILogger Logger = LogManager.GetLogger("PaymentTypeDisplayNameConverter");

        /// <summary>
        /// Конвертирует тип платежа в строку для отображения
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string Convert(Types.PaymentType type)
        {
            // Five members have their own caption; any other value, including a number cast to
            // PaymentType with no matching member, reaches the default and the text after the
            // switch.
            switch (type)
            {
                case Types.PaymentType.Cash:
                    {
                        return "Наличными";
                    }

                case Types.PaymentType.Cashless:
                    {
                        return "Безналичными";
                    }

                case Types.PaymentType.IncomingPayment:
                    {
                        return "Встречное представление";
                    }

                case Types.PaymentType.PostPayment:
                    {
                        return "Постоплата";
                    }

                case Types.PaymentType.PrePayment:
                    {
                        return "Предоплата";
                    }

                default:
                    break;
            }

            // Same text as the catch in the object overload, so an unhandled member and a bad
            // input look alike on screen.
            return "Неопределено";
        }

        /// <summary>
        /// Конвертирует тип платежа в строку для отображения
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null)
                {
                    // Null has its own text, distinct from the undetermined one, so a missing
                    // value can be told apart from an unhandled one.
                    return "Не известно";
                }

                // The unbox needs a boxed PaymentType or its underlying type; a string, for
                // instance, throws InvalidCastException and goes to the catch.
                return Convert((Types.PaymentType)value);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{nameof(PaymentTypeDisplayNameConverter)} Convert exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                return "Неопределено";
            }
        }

        /// <summary>
        /// Обратное преобразование не поддерживается
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The thrown exception is caught at once, so each reverse call only logs and
                // returns null.
                throw new NotImplementedException("ConvertBack");
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{nameof(PaymentTypeDisplayNameConverter)} ConvertBack exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                return null;
            }
        }
    }
}
