/*
 * Selection-tracking collection of checkable items that each carry a Value payload.
 */
namespace Brivevex.Wpf.Types
{
    public class BoolInputValuesParamsCollection : BoolInputParamsCollectionBase<BoolInputValueParam>
    {
    }
}
