/*
 * Carries the DATA of a re-registration request, with each tagged property serialized under its
 * numeric tag as the JSON key. Every Tag or TagArray attribute repeats the number of its
 * JsonProperty, and the string-array members use TagArray, so both must be kept in step when a
 * field is added. Properties left null are omitted from the JSON that is sent. _1209 also decides
 * which command name ReRegisterCommand sends.
 */
namespace Brivevex.Core.Kkt.Commands
{
	public class ReRegistrationRequestData : RequestDataBase
	{
		[Newtonsoft.Json.JsonProperty("1205")]
		[TagArray(1205)]
		public string[] _1205 { get; set; }

		[Newtonsoft.Json.JsonProperty("1101")]
		[Tag(1101)]
		public string _1101 { get; set; }

		[Newtonsoft.Json.JsonProperty("1057")]
		[TagArray(1057)]
		public string[] _1057 { get; set; }

		[Newtonsoft.Json.JsonProperty("1048")]
		[Tag(1048)]
		public string _1048 { get; set; }

		[Newtonsoft.Json.JsonProperty("1018")]
		[Tag(1018)]
		public string _1018 { get; set; }

		/// <summary>
		/// Has no JsonProperty or Tag attribute, so Newtonsoft writes it under its own name, MODE.
		/// </summary>
		public string[] MODE { get; set; }

		[Newtonsoft.Json.JsonProperty("1037")]
		[Tag(1037)]
		public string _1037 { get; set; }

		[Newtonsoft.Json.JsonProperty("1207")]
		[Tag(1207)]
		public string _1207 { get; set; }

		[Newtonsoft.Json.JsonProperty("1193")]
		[Tag(1193)]
		public string _1193 { get; set; }

		[Newtonsoft.Json.JsonProperty("1126")]
		[Tag(1126)]
		public string _1126 { get; set; }

		[Newtonsoft.Json.JsonProperty("1021")]
		[Tag(1021)]
		public string _1021 { get; set; }

		[Newtonsoft.Json.JsonProperty("1036")]
		[Tag(1036)]
		public string _1036 { get; set; }

		[Newtonsoft.Json.JsonProperty("1009")]
		[Tag(1009)]
		public string _1009 { get; set; }

		[Newtonsoft.Json.JsonProperty("1187")]
		[Tag(1187)]
		public string _1187 { get; set; }

		[Newtonsoft.Json.JsonProperty("1060")]
		[Tag(1060)]
		public string _1060 { get; set; }

		[Newtonsoft.Json.JsonProperty("1062")]
		[TagArray(1062)]
		public string[] _1062 { get; set; }

		[Newtonsoft.Json.JsonProperty("1117")]
		[Tag(1117)]
		public string _1117 { get; set; }

		[Newtonsoft.Json.JsonProperty("1017")]
		[Tag(1017)]
		public string _1017 { get; set; }

		[Newtonsoft.Json.JsonProperty("1041")]
		[Tag(1041)]
		public string _1041 { get; set; }

		[Newtonsoft.Json.JsonProperty("1046")]
		[Tag(1046)]
		public string _1046 { get; set; }	

		[Newtonsoft.Json.JsonProperty("1012")]
		[Tag(1012)]
		public string _1012 { get; set; }

		/// <summary>
		/// ReRegisterCommand compares this with the post value of FfdVersion.v_1_05 to choose
		/// between RE_REGISTRATION and RE_REGISTRATION_105.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("1209")]
		[Tag(1209)]
		public string _1209 { get; set; }

		[Newtonsoft.Json.JsonProperty("1002")]
		[Tag(1002)]
		public string _1002 { get; set; }

		[Newtonsoft.Json.JsonProperty("1290")]
		[TagArray(1290)]
		public string[] _1290 { get; set; }
	}
}
