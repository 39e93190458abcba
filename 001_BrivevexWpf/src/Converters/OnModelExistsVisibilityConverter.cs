/*
 * Shows the element when the bound value is non-null and collapses it when null, with Inverted
 * reversing that. Convert does not pick a Visibility itself: it hands a bool to an inner
 * VisibilityConverter whose TrueValue/FalseValue pair is set by the Inverted setter. Exceptions
 * are logged and a fixed fallback text is returned.
 */
using NLog;
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Data;

namespace Brivevex.Wpf.Converters
{
    public class OnModelExistsVisibilityConverter : IValueConverter
    {
        private static ILogger Logger = LogManager.GetLogger("OnModelExistsVisibilityConverter");

        /// <summary>
        /// Starts with the non-inverted pair, so the converter works when Inverted is never set.
        /// </summary>
        private VisibilityConverter m_visibilityConverter = new VisibilityConverter
        {
            TrueValue = Visibility.Visible,
            FalseValue = Visibility.Collapsed
        };
        
        private bool m_Inverted;

        /// <summary>
        /// Each assignment builds a fresh inner converter, with the pair swapped for true and the
        /// default pair for false, so toggling the flag back and forth always leaves a pair that
        /// matches it.
        /// </summary>
        public bool Inverted
        {
            get => m_Inverted;

            set
            {
                m_Inverted = value;
                if (value)
                {
                    m_visibilityConverter = new VisibilityConverter
                    {
                        TrueValue = Visibility.Collapsed,
                        FalseValue = Visibility.Visible
                    };
                }
                else
                {
                    m_visibilityConverter = new VisibilityConverter
                    {
                        TrueValue = Visibility.Visible,
                        FalseValue = Visibility.Collapsed
                    };
                }
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Only null-ness is passed on: an empty string or a zero number still counts as
                // present.
                return m_visibilityConverter.Convert(value != null, targetType, parameter, culture);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{nameof(OnModelExistsVisibilityConverter)} Convert exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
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
                Logger.Error(ex, $"{nameof(OnModelExistsVisibilityConverter)} ConvertBack exception. Value: '{ (value == null ? "NULL" : value.ToString())}'\r\nValueType: '{(value == null ? "NULL" : value.GetType().FullName)}'");
                return 0M;
            }
        }
    }
}
