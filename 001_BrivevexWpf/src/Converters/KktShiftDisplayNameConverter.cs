/*
 * Converts both ways between Types.ShiftStatus and its display text by handing each direction to
 * the generic helpers ConvertEnumTodisplayName and ConvertDisplayNameToEnum called on this.
 * Failures are logged; Convert then falls back to a fixed text and ConvertBack to
 * ShiftStatus.UnKnown.
 */
using Brivevex.Wpf.Types;
using NLog;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Brivevex.Wpf.Converters
{
    public class KktShiftDisplayNameConverter : IValueConverter
    {

        private static ILogger Logger = LogManager.GetLogger("KktShiftDisplayNameConverter");


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The generic argument fixes which enum the helper maps; ConvertBack uses the same
                // type, so both directions work on one enum.
                return this.ConvertEnumTodisplayName<Types.ShiftStatus>(value);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{nameof(KktShiftDisplayNameConverter)} Convert exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                return "Не определено";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return this.ConvertDisplayNameToEnum<Types.ShiftStatus>(value);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{nameof(KktShiftDisplayNameConverter)} ConvertBack exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                // Text that cannot be mapped back still yields a ShiftStatus member for the
                // source.
                return Types.ShiftStatus.UnKnown;
            }
        }
    }
}
