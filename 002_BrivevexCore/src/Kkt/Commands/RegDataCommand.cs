/*
 * Binds the REG_DATA name to EmptyStandartRequestCommand and defines RegDataResponseData, the type
 * the reply is read into. RegDataResponseData derives from ErrorResponseData, the base type
 * KktCommandBase requires of response data. Newtonsoft fills it by numeric tag keys, plus the
 * plain names FISCAL_NUMBER and MODE. Keys that are absent from the reply leave their properties
 * null.
 */
namespace Brivevex.Core.Kkt.Commands
{
	public class RegDataCommand : EmptyStandartRequestCommand<RegDataResponseData>
	{
		public RegDataCommand(KktHostInfo connectionInfo) : base(KktCommandNames.REG_DATA, connectionInfo)
		{
		}
	}



	/// <summary>
	/// Its fields overlap ReRegistrationRequestData: MODE, 1209, 1018, 1048 and the string-array
	/// tags 1205, 1057, 1062 and 1290 have the same keys and types in both.
	/// </summary>
	public class RegDataResponseData : ErrorResponseData
	{
		/// <summary>
		/// Matched by its own name rather than by a numeric tag, as MODE is.
		/// </summary>
		public string FISCAL_NUMBER { get; set; }

		public string[] MODE { get; set; }

		/// <summary>
		/// The same 1209 key that RegisterKktCommand and ReRegisterCommand compare with the post
		/// value of FfdVersion.v_1_05.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("1209")]
		[Tag(1209)]
		public string _1209 { get; set; }

		[Newtonsoft.Json.JsonProperty("1190")]
		[Tag(1190)]
		public string _1190 { get; set; }

		[Newtonsoft.Json.JsonProperty("1041")]
		[Tag(1041)]
		public string _1041 { get; set; }

		[Newtonsoft.Json.JsonProperty("1036")]
		[Tag(1036)]
		public string _1036 { get; set; }

		[Newtonsoft.Json.JsonProperty("1037")]
		[Tag(1037)]
		public string _1037 { get; set; }

		[Newtonsoft.Json.JsonProperty("1018")]
		[Tag(1018)]
		public string _1018 { get; set; }

		[Newtonsoft.Json.JsonProperty("1040")]
		[Tag(1040)]
		public string _1040 { get; set; }

		[Newtonsoft.Json.JsonProperty("1012")]
		[Tag(1012)]
		public string _1012 { get; set; }

		[Newtonsoft.Json.JsonProperty("1077")]
		[Tag(1077)]
		public string _1077 { get; set; }

		[Newtonsoft.Json.JsonProperty("1017")]
		[Tag(1017)]
		public string _1017 { get; set; }

		/// <summary>
		/// The string-array tags 1062, 1205, 1057 and 1290 expect JSON arrays; a scalar in the
		/// reply makes ToObject throw, and ExecuteInternal then wraps the error with both JSON
		/// bodies.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("1062")]
		[TagArray(1062)]
		public string[] _1062 { get; set; }

		[Newtonsoft.Json.JsonProperty("1205")]
		[TagArray(1205)]
		public string[] _1205 { get; set; }

		[Newtonsoft.Json.JsonProperty("1207")]
		[Tag(1207)]
		public string _1207 { get; set; }

		[Newtonsoft.Json.JsonProperty("1193")]
		[Tag(1193)]
		public string _1193 { get; set; }

		[Newtonsoft.Json.JsonProperty("1126")]
		[Tag(1126)]
		public string _1126 { get; set; }

		[Newtonsoft.Json.JsonProperty("1221")]
		[Tag(1221)]
		public string _1221 { get; set; }

		[Newtonsoft.Json.JsonProperty("1213")]
		[Tag(1213)]
		public string _1213 { get; set; }

		[Newtonsoft.Json.JsonProperty("1048")]
		[Tag(1048)]
		public string _1048 { get; set; }

		[Newtonsoft.Json.JsonProperty("1057")]
		[TagArray(1057)]
		public string[] _1057 { get; set; }

		[Newtonsoft.Json.JsonProperty("1013")]
		[Tag(1013)]
		public string _1013 { get; set; }

		[Newtonsoft.Json.JsonProperty("1021")]
		[Tag(1021)]
		public string _1021 { get; set; }

		[Newtonsoft.Json.JsonProperty("1203")]
		[Tag(1203)]
		public string _1203 { get; set; }

		[Newtonsoft.Json.JsonProperty("1009")]
		[Tag(1009)]
		public string _1009 { get; set; }

		[Newtonsoft.Json.JsonProperty("1187")]
		[Tag(1187)]
		public string _1187 { get; set; }

		[Newtonsoft.Json.JsonProperty("1060")]
		[Tag(1060)]
		public string _1060 { get; set; }

		[Newtonsoft.Json.JsonProperty("1117")]
		[Tag(1117)]
		public string _1117 { get; set; }

		[Newtonsoft.Json.JsonProperty("1046")]
		[Tag(1046)]
		public string _1046 { get; set; }

		[Newtonsoft.Json.JsonProperty("1188")]
		[Tag(1188)]
		public string _1188 { get; set; }

		[Newtonsoft.Json.JsonProperty("1189")]
		[Tag(1189)]
		public string _1189 { get; set; }

		[Newtonsoft.Json.JsonProperty("1290")]
		[TagArray(1290)]
		public string[] _1290 { get; set; }
	}
}
