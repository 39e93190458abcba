/*
 * Reduces a KktFnState to one of three texts: ready for work, requires registration actions, or
 * undetermined. Null and exceptions give the undetermined text, while any state not named in the
 * switch reads as ready.
 */
using NLog;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Brivevex.Wpf.Converters
{
    public class KktStatusDisplayNameConverter : IValueConverter
    {
        private static ILogger Logger = LogManager.GetLogger("KktStatusDisplayNameConverter");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null)
                {
                    return "Не определено";
                }

                // Unboxing accepts only a boxed KktFnState or its underlying type; other values
                // throw and reach the catch.
                var state = (Core.Kkt.KktFnState)value;

                switch (state)
                {
                    // These four states share the ready text.
                    case Core.Kkt.KktFnState.KktRegistred:
                    case Core.Kkt.KktFnState.PrintDocument:
                    case Core.Kkt.KktFnState.OpenedShift:
                    case Core.Kkt.KktFnState.CloseShiftCheck:
                        return "Готова к работе";

                    // These two states show the text asking for registration actions.
                    case Core.Kkt.KktFnState.FnNotRegistred:
                    case Core.Kkt.KktFnState.CanReadFn:
                        return "Требует регистрационных действий";


                    default:
                        break;
                }

                // Every state not listed above also reads as ready, so a newly added enum member
                // shows the ready text unless it gets its own case.
                return "Готова к работе";
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{nameof(KktStatusDisplayNameConverter)} Convert exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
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
                Logger.Error(ex, $"{nameof(KktStatusDisplayNameConverter)} ConvertBack exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                // default(KktFnState) is the enum's zero value.
                return default(Core.Kkt.KktFnState);
            }
        }
    }
}
