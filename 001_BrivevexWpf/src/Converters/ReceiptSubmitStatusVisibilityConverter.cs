/*
 * Shows the element only while a ReceiptBuildingStatus is CheckingMark or BuildingCheck, the same
 * two states that get a caption from ReceiptSubmitStatusDescriptionConverter. Null, every other
 * state and any exception collapse it.
 */
using NLog;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Brivevex.Wpf.Converters
{
    public class ReceiptSubmitStatusVisibilityConverter : IValueConverter
    {
        private static ILogger Logger = LogManager.GetLogger("ReceiptSubmitStatusVisibilityConverter");


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null)
                {
                    return Visibility.Collapsed;
                }

                // Unboxing throws for a value of an unrelated type; the catch below then collapses
                // the element.
                switch ((Types.ReceiptBuildingStatus)value)
                {
                    // Both in-progress states share one result, so the element stays visible as
                    // the status moves from the first to the second.
                    case Wpf.Types.ReceiptBuildingStatus.CheckingMark:
                    case Wpf.Types.ReceiptBuildingStatus.BuildingCheck:
                        return Visibility.Visible;

                    default:
                        break;
                }

                // Any state not listed above collapses the element.
                return Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{nameof(ReceiptSubmitStatusVisibilityConverter)} Convert exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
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
                Logger.Error(ex, $"{nameof(ReceiptSubmitStatusVisibilityConverter)} ConvertBack exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                return 0M;
            }
        }
    }
}
