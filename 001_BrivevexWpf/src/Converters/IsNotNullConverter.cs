using System;
using System.Globalization;
using System.Windows.Data;

namespace Brivevex.Wpf.Converters
{
    /// <summary>
    /// Returns a bool, not a Visibility: true for non-null values unless Inverted is set.
    /// </summary>
    public class IsNotNullConverter : IValueConverter
    {
        /// <summary>
        /// Invertes преобразование
        /// </summary>
        public bool Inverted { get; set; }

        /// <summary>
        /// Тип, на соответствие которому проверяем пришедшее значение
        /// </summary>
        public Type AwaitingType { get; set; }

        #region IValueConverter Members

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                // Null maps to Inverted, so inverting turns null into true.
                return Inverted;
            }
            else
            {
                if (AwaitingType == null)
                {
                    return !Inverted;
                }
                else
                {
                    // The value matches when it is of AwaitingType or of a type derived from it.
                    return !(AwaitingType.IsAssignableFrom(value.GetType()) == Inverted);
                }
            }
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();

        #endregion
    }
}
