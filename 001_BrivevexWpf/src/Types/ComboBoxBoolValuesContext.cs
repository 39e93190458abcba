/*
 * Combo box data context for plain bool-value items; all behaviour is inherited.
 */
using Brivevex.Wpf.ViewModel;
using System.Runtime.CompilerServices;

namespace Brivevex.Wpf.Types
{
    public class ComboBoxBoolValuesContext : ComboBoxInputDataContextBase<ComboBoxBoolParamsCollection, ComboBoxBoolValueParam>
    {

    }
}
