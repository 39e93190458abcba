/*
 * A tag with a fixed Number whose value is the set of strings of its checked items. Items must
 * carry the same Number, so the collection rejects others on insert. Setting Value rechecks items
 * by matching strings, and reading it collects the distinct strings of checked items, so the tag's
 * value lives entirely in the checked states.
 */
using Brivevex.Core.Kkt;
using Brivevex.Wpf.Types;
using System.Diagnostics;
using System.Linq;

namespace Brivevex.Wpf.Types
{
    [DebuggerDisplay("{DebugDisplay()}")]
    public class KktArrayInputCollection : BoolInputParamsCollectionBase<KktArrayItemInput>, IStringArrayTag, ITag
    {
        public int Number { get; private set; }

        public KktArrayInputCollection(int number)
        {
            Number = number;
        }

        public string[] Value
        {
            // Duplicate item strings appear once; order follows the item order.
            get => this.Where(i => i.IsChecked).Select(i => i.Value).Distinct().ToArray();
            set
            {
                // Everything is unchecked first, so assigning null or an empty array clears the
                // selection.
                foreach (var item in Items)
                {
                    item.IsChecked = false;
                }

                if (value == null || value.Length == 0)
                    return;

                foreach (var v in value)
                {
                    // Strings with no matching item are ignored; only the first item with a given
                    // string is checked.
                    var item = Items.FirstOrDefault(i => i.Value == v);
                    if (item != null)
                        item.IsChecked = true;
                }
            }
        }


        protected override void InsertItem(int index, KktArrayItemInput item)
        {
            // Null items are dropped silently, while an item of another tag number throws before
            // reaching the base, so the selection flags never see it.
            if (item == null)
                return;

            if (item.Number != Number)
                throw new Core.Kkt.TagNumberMissmatchException(Number, item.Number, "Tag number missmatch exception");
            base.InsertItem(index, item);
        }

        public void AppendValue(IStringArrayItem arrayItem, bool skipIfExist = true)
        {
            if (arrayItem == null)
                return;

            if (arrayItem.Number != Number)
                throw new TagNumberMissmatchException(Number, arrayItem.Number, "Tag number missmatch exception");

            AppendValue(arrayItem.Value, skipIfExist);
        }

        public void AppendValue(string itemValue, bool skipIfExist = true)
        {
            // Checks the first item with this string; a string with no item changes nothing.
            var item = Items.FirstOrDefault(i => i.Value == itemValue);
            if(item != null)
                item.IsChecked = true;
        }

        public bool Contains(string value)
        {
            // Only checked items count, so an unchecked item with the value gives false.
            return this.Where(i => i.IsChecked).Any(i => i.Value == value);
        }

        private string DebugDisplay()
        {
            return $"\"{Number}\" : [ { string.Join(", ", this.Where(i => i.IsChecked).Select(i => $"\"{i.Value}\"")) } ]";
        }
    }
}
