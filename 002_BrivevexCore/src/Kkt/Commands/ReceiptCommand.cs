/*
 * Defines the receipt command, which sends ReceiptRequestData under the RECEIPT name and reads
 * FiscalDocResponseData. It also defines ProductData, the element type of
 * ReceiptRequestData._1059. ProductData properties serialize under numeric tag keys and nest
 * AgentData, SupplierData, Industry, MarkInfo and ProductCode objects. Null members are dropped
 * when the request is serialized.
 */
using Brivevex.Core.Kkt.Commands.Receipt;

namespace Brivevex.Core.Kkt.Commands
{
	/// <summary>
	/// Unlike the registration commands, it keeps one fixed name whatever the request holds.
	/// </summary>
	public class ReceiptCommand : KktCommandBase<RequestJson<ReceiptRequestData>, ReceiptRequestData, ResponseJson<FiscalDocResponseData>, FiscalDocResponseData>
	{
		public ReceiptCommand(KktHostInfo connectionInfo) : base(KktCommandNames.RECEIPT, connectionInfo)
		{
		}
	}



	/// <summary>
	/// Each attribute repeats the number of its JsonProperty. TagArray marks the one string array,
	/// TagValuesCollection marks the AgentData and SupplierData members, and the other nested
	/// objects (Industry, MarkInfo, ProductCode) use a plain Tag.
	/// </summary>
	public class ProductData
	{
		[Newtonsoft.Json.JsonProperty("1214")]
		[Tag(1214)]
		public string _1214 { get; set; }

		[Newtonsoft.Json.JsonProperty("1212")]
		[Tag(1212)]
		public string _1212 { get; set; }

		[Newtonsoft.Json.JsonProperty("1222")]
		[TagArray(1222)]
		public string[] _1222 { get; set; }

		[Newtonsoft.Json.JsonProperty("1223")]
		[TagValuesCollection(1223)]
		public AgentData _1223 { get; set; }

		/// <summary>
		/// SupplierData carries only JsonProperty names for its three fields, with no Tag
		/// attributes inside.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("1224")]
		[TagValuesCollection(1224)]
		public SupplierData _1224 { get; set; }

		[Newtonsoft.Json.JsonProperty("1260")]
		[Tag(1260)]
		public Industry _1260 { get; set; }

		[Newtonsoft.Json.JsonProperty("1030")]
		[Tag(1030)]
		public string _1030 { get; set; }

		[Newtonsoft.Json.JsonProperty("1197")]
		[Tag(1197)]
		public string _1197 { get; set; }

		[Newtonsoft.Json.JsonProperty("1162")]
		[Tag(1162)]
		public string _1162 { get; set; }

		[Newtonsoft.Json.JsonProperty("1230")]
		[Tag(1230)]
		public string _1230 { get; set; }

		[Newtonsoft.Json.JsonProperty("1231")]
		[Tag(1231)]
		public string _1231 { get; set; }

		[Newtonsoft.Json.JsonProperty("1079")]
		[Tag(1079)]
		public string _1079 { get; set; }

		[Newtonsoft.Json.JsonProperty("1198")]
		[Tag(1198)]
		public string _1198 { get; set; }

		[Newtonsoft.Json.JsonProperty("1199")]
		[Tag(1199)]
		public string _1199 { get; set; }

		[Newtonsoft.Json.JsonProperty("1023")]
		[Tag(1023)]
		public string _1023 { get; set; }

		[Newtonsoft.Json.JsonProperty("1229")]
		[Tag(1229)]
		public string _1229 { get; set; }

		[Newtonsoft.Json.JsonProperty("1043")]
		[Tag(1043)]
		public string _1043 { get; set; }

		[Newtonsoft.Json.JsonProperty("1200")]
		[Tag(1200)]
		public string _1200 { get; set; }

		[Newtonsoft.Json.JsonProperty("1191")]
		[Tag(1191)]
		public string _1191 { get; set; }

		[Newtonsoft.Json.JsonProperty("2108")]
		[Tag(2108)]
		public string _2108 { get; set; }

		[Newtonsoft.Json.JsonProperty("2007")]
		[Tag(2007)]
		public MarkInfo _2007 { get; set; }

		[Newtonsoft.Json.JsonProperty("1163")]
		[Tag(1163)]
		public ProductCode _1163 { get; set; }

		public ProductData()
		{
		}
	}
}
