/*
 * Selection-tracking collection of flag inputs that also acts as a tag set: GetTags hands out its
 * items as tags, and SetTag applies an incoming tag to them via TagHelper.MapTag.
 */
using Brivevex.Core.Kkt;
using Brivevex.Wpf.Types;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Brivevex.Wpf.Types
{
    [DebuggerDisplay("{DebugDisplay()}")]
    public class KktFlagInputParamsCollection : BoolInputParamsCollectionBase<KktFlagInputParam>, IKktTagsCollection
    {
        private string DebugDisplay()
        {
            // Lists only checked items, as "number":"value" pairs, under the item count.
            return $"Count: {Items.Count}\r\n" +
                "Selected: {" +
                string.Join("\r\n", Items
                    .Where(i => i.IsChecked).Select(i => $"\"{i.Number}\":\"{i.KktTagValue}\"")) +
                "\r\n}}";
        }

        public IEnumerable<ITag> GetTags()
        {
            return Items;
        }

        public void SetTag(ITag tag)
        {
            TagHelper.MapTag(tag, GetTags());
        }
    }
}
