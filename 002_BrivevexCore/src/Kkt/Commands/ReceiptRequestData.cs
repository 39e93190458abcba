/*
 * Carries the DATA of a receipt request as properties keyed by numeric tag strings. It nests
 * BuyerInfo, Industry and AdditionalTag objects and an array of ProductData items.
 * SerializeRequest drops every null property, so only the tags a caller sets reach the host. Each
 * Tag or TagArray attribute repeats the number of its JsonProperty, and _1059 is the one property
 * without a Tag attribute.
 */
using Brivevex.Core.Kkt.Commands.Receipt;

namespace Brivevex.Core.Kkt.Commands
{
	public class ReceiptRequestData : RequestDataBase
	{
		[Newtonsoft.Json.JsonProperty("1048")]
		[Tag(1048)]
		public string _1048 { get; set; }

		[Newtonsoft.Json.JsonProperty("1018")]
		[Tag(1018)]
		public string _1018 { get; set; }

		[Newtonsoft.Json.JsonProperty("1227")]
		[Tag(1227)]
		public string _1227 { get; set; }

		[Newtonsoft.Json.JsonProperty("1228")]
		[Tag(1228)]
		public string _1228 { get; set; }

		[Newtonsoft.Json.JsonProperty("1256")]
		[Tag(1256)]
		public BuyerInfo _1256 { get; set; }

		[Newtonsoft.Json.JsonProperty("1261")]
		[Tag(1261)]
		public Industry _1261 { get; set; }

		[Newtonsoft.Json.JsonProperty("1054")]
		[Tag(1054)]
		public string _1054 { get; set; }

		[Newtonsoft.Json.JsonProperty("1020")]
		[Tag(1020)]
		public string _1020 { get; set; }

		/// <summary>
		/// TagArray marks the string-array members, here and at 1057.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("1055")]
		[TagArray(1055)]
		public string[] _1055 { get; set; }

		[Newtonsoft.Json.JsonProperty("1021")]
		[Tag(1021)]
		public string _1021 { get; set; }

		[Newtonsoft.Json.JsonProperty("1203")]
		[Tag(1203)]
		public string _1203 { get; set; }

		[Newtonsoft.Json.JsonProperty("1036")]
		[Tag(1036)]
		public string _1036 { get; set; }

		[Newtonsoft.Json.JsonProperty("1009")]
		[Tag(1009)]
		public string _1009 { get; set; }

		[Newtonsoft.Json.JsonProperty("1187")]
		[Tag(1187)]
		public string _1187 { get; set; }

		[Newtonsoft.Json.JsonProperty("1008")]
		[Tag(1008)] 
		public string _1008 { get; set; }

		/// <summary>
		/// Has no Tag attribute, unlike the properties around it. Each ProductData item carries its
		/// own tagged properties, and nulls inside the items are dropped on serialization as well.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("1059")]
		public ProductData[] _1059 { get; set; }

		[Newtonsoft.Json.JsonProperty("1031")]
		[Tag(1031)]
		public string _1031 { get; set; }

		[Newtonsoft.Json.JsonProperty("1081")]
		[Tag(1081)]
		public string _1081 { get; set; }

		[Newtonsoft.Json.JsonProperty("1215")]
		[Tag(1215)]
		public string _1215 { get; set; }

		[Newtonsoft.Json.JsonProperty("1216")]
		[Tag(1216)]
		public string _1216 { get; set; }

		[Newtonsoft.Json.JsonProperty("1217")]
		[Tag(1217)]
		public string _1217 { get; set; }

		[Newtonsoft.Json.JsonProperty("1102")]
		[Tag(1102)]
		public string _1102 { get; set; }

		[Newtonsoft.Json.JsonProperty("1103")]
		[Tag(1103)]
		public string _1103 { get; set; }

		[Newtonsoft.Json.JsonProperty("1104")]
		[Tag(1104)]
		public string _1104 { get; set; }

		[Newtonsoft.Json.JsonProperty("1105")]
		[Tag(1105)]
		public string _1105 { get; set; }

		[Newtonsoft.Json.JsonProperty("1106")]
		[Tag(1106)]
		public string _1106 { get; set; }

		[Newtonsoft.Json.JsonProperty("1107")]
		[Tag(1107)]
		public string _1107 { get; set; }

		[Newtonsoft.Json.JsonProperty("1117")]
		[Tag(1117)]
		public string _1117 { get; set; }

		[Newtonsoft.Json.JsonProperty("1057")]
		[TagArray(1057)]
		public string[] _1057 { get; set; }

		[Newtonsoft.Json.JsonProperty("1075")]
		[Tag(1075)]
		public string _1075 { get; set; }

		[Newtonsoft.Json.JsonProperty("1044")]
		[Tag(1044)]
		public string _1044 { get; set; }

		[Newtonsoft.Json.JsonProperty("1073")]
		[Tag(1073)]
		public string _1073 { get; set; }

		[Newtonsoft.Json.JsonProperty("1074")]
		[Tag(1074)]
		public string _1074 { get; set; }

		[Newtonsoft.Json.JsonProperty("1026")]
		[Tag(1026)]
		public string _1026 { get; set; }

		[Newtonsoft.Json.JsonProperty("1005")]
		[Tag(1005)]
		public string _1005 { get; set; }

		[Newtonsoft.Json.JsonProperty("1016")]
		[Tag(1016)]
		public string _1016 { get; set; }

		[Newtonsoft.Json.JsonProperty("1171")]
		[Tag(1171)]
		public string _1171 { get; set; }

		[Newtonsoft.Json.JsonProperty("1060")]
		[Tag(1060)]
		public string _1060 { get; set; }

		[Newtonsoft.Json.JsonProperty("1192")]
		[Tag(1192)]
		public string _1192 { get; set; }

		/// <summary>
		/// Sends the 1085 and 1086 values together as one nested object under the 1084 key.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("1084")]
		[Tag(1084)]
		public AdditionalTag _1084 { get; set; }

		[Newtonsoft.Json.JsonProperty("1012")]
		[Tag(1012)]
		public string _1012 { get; set; }

		/// <summary>
		/// Uses the same key that the registration commands compare, but here it is sent as given
		/// and does not change the command name.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("1209")]
		[Tag(1209)]
		public string _1209 { get; set; }
	}
}
