using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Brivevex.Core.Kkt.Commands
{
	/// <summary>
	/// Base for every response. It also carries the raw error text and any extra JSON.
	/// </summary>
	public class ErrorResponseData : IKktTagsCollection
	{
		private IEnumerable<ITag> m_tags;
		public string FN_COMMAND_ERROR { get; set; }
		public string TLV_DOC_SIZE { get; set; }
		public JObject DynamicData { get; set; }

        /// <summary>
        /// Содержит сырой текст ответа если он не был десериализован. Это может быть наример в случае FN_TIMEOUT. 
        /// Данные нужны для полного дебага в случае отсутствия нормального ответа с наименованием ошибки.
        /// </summary>
        public string RawErrorResponse { get; set; }

		public virtual IEnumerable<ITag> GetTags()
		{
			if(m_tags == null)
			{
				// Cached after the first call, so later property changes show through the tag
				// objects, not a rebuilt list.
				m_tags = TagHelper.GetTags(this);
			}
			return m_tags;
		}

		public virtual void SetTag(ITag tag)
		{
			// Unlike RequestDataBase.SetTag, this method has no check for null or unknown tags;
			// the result depends on MapTag.
			TagHelper.MapTag(tag, GetTags());
		}
	}
}
