/*
 * Maps a bound collection to a Visibility: a null or empty collection collapses the element and a
 * collection with items shows it, and Inverted swaps the two results. A value that is not an
 * ICollection raises an exception, which the catch block logs through the class's NLog logger with
 * the value's runtime type before returning a fixed fallback text.
 */
using NLog;
using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Brivevex.Wpf.Converters
{
    public class CollectionEmptyVisibilityConverter : IValueConverter
    {
        private static ILogger Logger = LogManager.GetLogger("CollectionEmptyVisibilityConverter");

        /// <summary>
        /// When true, each Visible/Collapsed pair below is swapped, so an empty collection shows
        /// the element and a filled one hides it.
        /// </summary>
        public bool Inverted { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null)
                {
                    return Inverted ? Visibility.Visible : Visibility.Collapsed;
                }

                if (value is ICollection collection)
                {
                    if (collection != null)
                    {
                        // Example: Count 0 gives Collapsed (Visible when Inverted); Count 3 gives
                        // Visible (Collapsed when Inverted).
                        if (collection.Count == 0)
                        {
                            return Inverted ? Visibility.Visible : Visibility.Collapsed;
                        }
                        else
                        {
                            return Inverted ? Visibility.Collapsed : Visibility.Visible;
                        }
                    }
                    else
                    {
                        return Inverted ? Visibility.Visible : Visibility.Collapsed;
                    }
                }
                else
                {
                    // A bare IEnumerable or a string lands here, since neither is an ICollection;
                    // the exception is caught just below, so the binding gets the fallback value
                    // instead of an error.
                    throw new NotImplementedException("Value type not implemented");
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{nameof(CollectionEmptyVisibilityConverter)} {(Inverted ? "Inverted" : "")} Convert exception. ValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                return "Не найден";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
