/*
 * Observable collection of partial sums that can be read and written as KKT tags.
 */
using System.Collections.Generic;
using System.Linq;
using Brivevex.Core.Kkt;

namespace Brivevex.Wpf.Types
{
    public class PartialSummCollection : SubscribingObservableCollection<PartialSumm>, IKktTagsCollection
    {
        public IEnumerable<ITag> GetTags()
        {
            // Skips items without a positive tag number and items with a zero amount, and returns
            // a copied list.
            return this.Items.Where(i => i.Number > 0 && !i.Value.IsZero).ToList();
        }

        public void SetTag(ITag tag)
        {
            if (tag == null) return;
            if (tag is IStringTag stringTag)
            {
                // Only the first item with the same tag number is updated. A number with no match
                // is ignored, while a tag that is not a string tag throws.
                var paymentItem = this.Items.OfType<IStringTag>().FirstOrDefault(t => t.Number == tag.Number);
                if (paymentItem != null)
                {
                    paymentItem.Value = stringTag.Value;                    
                }
            }
            else
            {
                throw new TagTypeMissmatchException(tag.Number, tag);
            }
        }


        protected override void InsertItem(int index, PartialSumm item)
        {
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
        }
    }
}
