/*
 * Computes the fill width for a percentage bar by taking the bar control itself as the bound
 * value, reading its ActualWidth and PercentFn, clamping the percentage to 0..100 and returning
 * the matching share of the width. Any value that is not that control throws, is logged, and a
 * fixed fallback text is returned.
 */
using NLog;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Brivevex.Wpf.Converters
{
    public class FnPercentWidthBarConverter : IValueConverter
    {
        private static ILogger Logger = LogManager.GetLogger("FnPercentWidthBarConverter");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Both the available width and the percentage come from this one object rather
                // than from separate bound numbers.
                var control = value as Controls.FnLoadedPercentBar;
                // Any other value, null included, is rejected here; the exception lands in the
                // catch.
                if (!(value is Controls.FnLoadedPercentBar))
                {
                    throw new ArgumentNullException("control");
                }

                var maxWidth = control.ActualWidth;
                var percent = control.PercentFn;

                // Clamping keeps the result within 0..ActualWidth: -5 becomes 0 and 130 becomes
                // 100.
                if (percent < 0)
                {
                    percent = 0;
                }

                if (percent > 100)
                {
                    percent = 100;
                }

                // Zero and full percentages return directly, giving exactly 0 and exactly
                // ActualWidth without the divide-and-multiply step.
                if (percent == 0)
                {
                    return (double)0;
                }
                else if (percent == 100)
                {
                    return maxWidth;
                }
                else
                {
                    // Example: ActualWidth 200 and percent 37 give 200 / 100 * 37 = 74.
                    return maxWidth / 100 * percent;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{nameof(FnPercentWidthBarConverter)} Convert exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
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
                Logger.Error(ex, $"{nameof(FnPercentWidthBarConverter)} ConvertBack exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                return 0M;
            }
        }
    }
}
