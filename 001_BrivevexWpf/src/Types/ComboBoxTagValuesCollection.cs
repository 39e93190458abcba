/*
 * Combo box item collection for tag values that can export its selected item as an array tag and
 * apply an incoming tag by setting each matching item's Data. SetTag picks its matching rule from
 * the runtime interfaces of the tag and items: membership for an array tag, string equality for a
 * single string tag or array item. Only items with the same tag Number as the incoming tag are
 * touched.
 */
using Brivevex.Core.Kkt;
using Brivevex.Wpf.Types;
using System;
using System.Linq;

namespace Brivevex.Wpf.Types
{
    public class ComboBoxTagValuesCollection : ComboBoxValuesInputParamsCollection<ComboBoxTagValueItem>
    {
        public IStringArrayTag AsTag()
        {
            // Null when nothing is selected or the selected item does not implement
            // IStringArrayTag.
            if (SelectedValue == null)
                return null;

            return SelectedValue as IStringArrayTag;
        }

        public void SetTag(IStringArrayTag tag)
        {
            // A null tag matches none of the branches and leaves every item unchanged.
            if (tag is IStringArrayTag arrayTag)
            {
                foreach (var valueItem in Items)
                {
                    if (valueItem is IStringArrayItem itemInput)
                    {
                        if (itemInput.Number == arrayTag.Number)
                        {
                            // Data becomes membership: for a tag holding "A" and "C",
                            // same-numbered items with values A, B, C become true, false, true.
                            valueItem.Data = arrayTag.Contains(itemInput.Value);
                        }
                    }
                    else if (valueItem is IStringArrayTag)
                    {
                        // Items that are themselves array tags are rejected with an exception
                        // instead of being matched.
                        throw new NotImplementedException("NotImpemented item type");
                    }
                }
            }
            else if (tag is IStringTag stringTag)
            {
                foreach (var valueItem in Items)
                {
                    if (valueItem is IStringTag itemTag && itemTag.Number == stringTag.Number)
                    {
                        // Checked only on an exact value match; items of other numbers are not
                        // touched.
                        valueItem.Data = itemTag.Value == stringTag.Value;
                    }
                }
            }
            else if (tag is IStringArrayItem arrayItem)
            {
                foreach (var valueItem in Items)
                {
                    if (valueItem is IStringArrayItem itemInput && itemInput.Number == arrayItem.Number)
                    {
                        // Same rule for a single array item: the item whose value equals the
                        // incoming value is checked and its same-numbered siblings unchecked.
                        valueItem.Data = itemInput.Value == arrayItem.Value;
                    }
                }
            }
        }
    }
}
