/*
 * Defines DocTimeRequest, a request type with its own TIMESTAMP, and AdditionalTag, the two-value
 * object used as ReceiptRequestData._1084.
 */
namespace Brivevex.Core.Kkt.Commands
{
	public class DocTimeRequest<TData> : RequestJson<TData> where TData : class, new()
	{
		/// <summary>
		/// When set, this value is serialized as TIMESTAMP and AppendTimestamp leaves it alone;
		/// when null, it is dropped and filled by AppendTimestamp.
		/// </summary>
		public string TIMESTAMP { get; set; }

		public DocTimeRequest()
		{
		}
	}


	public class AdditionalTag
	{
		[Newtonsoft.Json.JsonProperty("1085")]
		public string _1085 { get; set; }
		[Newtonsoft.Json.JsonProperty("1086")]
		public string _1086 { get; set; }

		public AdditionalTag()
		{
		}
	}
}
