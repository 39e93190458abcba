using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Brivevex.Wpf.Converters
{
    /// <summary>
    /// Multi-binding of two booleans: result is values[0] only when values[1] is true, otherwise
    /// false.
    /// </summary>
    public class EmptyVisibilityConverter : IMultiValueConverter
    {
        //
        // Summary:
        //     Converts source values to a value for the binding target. The data binding
        //     engine calls this method when it propagates the values from source bindings
        //     to the binding target.
        //
        // Parameters:
        //   values:
        //     The array of values that the source bindings in the System.Windows.Data.MultiBinding
        //     produces. The value System.Windows.DependencyProperty.UnsetValue indicates
        //     that the source binding has no value to provide for conversion.
        //
        //   targetType:
        //     The type of the binding target property.
        //
        //   parameter:
        //     The converter parameter to use.
        //
        //   culture:
        //     The culture to use in the converter.
        //
        // Returns:
        //     A converted value.If the method returns null, the valid null value is used.A
        //     return value of System.Windows.DependencyProperty.UnsetValue indicates that
        //     the converter did not produce a value, and that the binding will use the System.Windows.Data.BindingBase.FallbackValue
        //     if it is available, or else will use the default value.A return value of
        //     System.Windows.Data.Binding.DoNothing indicates that the binding does not transfer
        //     the value or use the System.Windows.Data.BindingBase.FallbackValue or the
        //     default value.
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or empty array gives false instead of throwing.
            if (values == null || values.Length == 0)
            {
                return false;
            }

            // Exactly two values are required; any other count throws to the binding engine, since
            // this method has no catch.
            if (values.Length != 2)
            {
                throw new IndexOutOfRangeException("Unexpected array length");
            }

            // An UnsetValue or null in either slot makes the cast throw.
            if ((bool)values[1])
            {
                return (bool)values[0];
            }
            else
            {
                return false;
            }
        }

        //
        // Summary:
        //     Converts a binding target value to the source binding values.
        //
        // Parameters:
        //   value:
        //     The value that the binding target produces.
        //
        //   targetTypes:
        //     The array of types to convert to. The array length indicates the number and
        //     types of values that are suggested for the method to return.
        //
        //   parameter:
        //     The converter parameter to use.
        //
        //   culture:
        //     The culture to use in the converter.
        //
        // Returns:
        //     An array of values that have been converted from the target value back to
        //     the source values.
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
