/*
 * Combo box item collection specialised to cashier entries.
 */
namespace Brivevex.Wpf.Types
{
    public class CashiersComboBoxValuesCollection : ComboBoxValuesInputParamsCollection<CashiersComboBoxItemValue>
    {
    }
}
