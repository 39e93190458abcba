/*
 * Maps a bound bool onto two settable Visibility values, and maps back by comparing with
 * TrueValue.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Brivevex.Wpf.Converters
{
    /// <summary>
    /// Turns a bool into TrueValue or FalseValue.
    /// </summary>
    public class VisibilityConverter : IValueConverter
    {
        public Visibility TrueValue { get; set; } = Visibility.Visible;
        public Visibility FalseValue { get; set; } = Visibility.Collapsed;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a bool, null included, gives FalseValue.
            return value is bool flag && flag ? TrueValue : FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a Visibility equal to TrueValue converts back to true; anything else, null
            // included, gives false.
            return value is Visibility visibility && visibility == TrueValue;
        }
    }
}
