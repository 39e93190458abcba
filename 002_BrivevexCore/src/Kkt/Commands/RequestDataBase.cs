/*
 * Base for request data exposed as tags. The tag set is built once on the first GetTags call and
 * reused afterwards. SetTag maps a value only onto a tag number that already exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brivevex.Core.Kkt.Commands
{
	public abstract class RequestDataBase : IKktTagsCollection
	{
		HashSet<ITag> m_tagsCollection;
		public IEnumerable<ITag> GetTags()
		{
			if(m_tagsCollection == null)
			{
				// Duplicates by ITag equality are collapsed here, so only one entry per equal tag
				// is kept.
				m_tagsCollection = new HashSet<ITag>(TagHelper.GetTags(this));
			}

			return m_tagsCollection;
		}

		public void SetTag(ITag tag)
		{
			if(tag == null)
			{
				throw new ArgumentNullException(nameof(tag));
			}

			var currentTags = GetTags();
			// A null tag throws ArgumentNullException, and an unknown number throws
			// TagNotFoundException before any mapping happens.
			var currentTag = currentTags.FirstOrDefault(t => t.Number == tag.Number);
			if(currentTag == null)
			{
				throw new TagNotFoundException(tag.Number);
			}
            TagHelper.MapTag(tag, currentTags);
		}
	}
}
