/*
 * Shows the element only when the bound sequence holds more than one item, so it stays hidden
 * while there is at most a first item. Anything not enumerable, null included, collapses; an
 * ICollection is judged by Count, and any other IEnumerable is walked only until a second item
 * appears.
 */
using NLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Brivevex.Wpf.Converters
{
    public class FirstItemVisibilityConverter : IValueConverter
    {
        private static ILogger Logger = LogManager.GetLogger("FirstItemVisibilityConverter");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (!(value is IEnumerable items))
                {
                    return Visibility.Collapsed;
                }

                if (!(items is ICollection collection))
                {
                    // Counts lazily: the loop returns on meeting the second item, so a long or
                    // endless sequence is read only two items deep. One item leaves i at 1 and
                    // falls through to Collapsed. A string is enumerable as chars, so "ab" shows
                    // the element.
                    int i = 0;
                    foreach (var item in items)
                    {
                        if (i > 0)
                        {
                            return Visibility.Visible;
                        }

                        ++i;
                    }

                    return Visibility.Collapsed;

                }

                // Count 0 or 1 collapses; 2 or more shows.
                if (collection.Count > 1)
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;

            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{nameof(FirstItemVisibilityConverter)} Convert exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                return "Не найден";
            }
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
