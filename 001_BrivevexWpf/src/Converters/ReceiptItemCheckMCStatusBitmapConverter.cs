/*
 * Picks an image from Types.Images for an ItemCheckMCStatus: Checking, Success and Failed each map
 * to their own image. Null, any other member and any exception give null, which leaves the image
 * target empty.
 */
using NLog;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Brivevex.Wpf.Converters
{
    public class ReceiptItemCheckMCStatusBitmapConverter : IValueConverter
    {
        private static ILogger Logger = LogManager.GetLogger("ReceiptItemCheckMCStatusBitmapConverter");


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null)
                {
                    return null;
                }

                // Unboxing throws for a value of an unrelated type; that case is logged and
                // returns null.
                switch ((Types.ItemCheckMCStatus)value)
                {
                    // Each case returns the object held by the Types.Images member as is, so the
                    // binding target receives that same instance.
                    case Wpf.Types.ItemCheckMCStatus.Checking:
                        return Types.Images.InProgress;

                    case Wpf.Types.ItemCheckMCStatus.Success:
                        return Types.Images.Checked;

                    case Wpf.Types.ItemCheckMCStatus.Failed:
                        return Types.Images.Failed;

                    default:
                        break;
                }

                // Any member other than the three listed returns null here.
                return null;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{nameof(ReceiptItemCheckMCStatusBitmapConverter)} Convert exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                return null;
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
                Logger.Error(ex, $"{nameof(ReceiptItemCheckMCStatusBitmapConverter)} ConvertBack exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                return 0M;
            }
        }
    }
}
