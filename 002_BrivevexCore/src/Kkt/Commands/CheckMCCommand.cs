/*
 * Defines the CHECK_MC command, which sends CheckMCRequestData and reads back CheckMCResponseData.
 * Each request field is a string tagged with its numeric tag and serialized under that same number
 * as its JSON name.
 */
namespace Brivevex.Core.Kkt.Commands
{
	public class CheckMCCommand : KktCommandBase<RequestJson<CheckMCRequestData>, CheckMCRequestData, ResponseJson<CheckMCResponseData>, CheckMCResponseData>
	{
		public CheckMCCommand(KktHostInfo connectionInfo) : base(KktCommandNames.CHECK_MC, connectionInfo)
		{

		}
	}

	/// <summary>
	/// Does not derive from RequestDataBase, so it has no GetTags or SetTag of its own.
	/// </summary>
	public class CheckMCRequestData
	{
		[Tag(2000)]
		[Newtonsoft.Json.JsonProperty("2000")]
		public string _2000 { get; set; }

		[Tag(2100)]
		[Newtonsoft.Json.JsonProperty("2100")]
		public string _2100 { get; set; }

		[Tag(2003)]
		[Newtonsoft.Json.JsonProperty("2003")]
		public string _2003 { get; set; }

		[Tag(1023)]
		[Newtonsoft.Json.JsonProperty("1023")]
		public string _1023 { get; set; }

		[Tag(2108)]
		[Newtonsoft.Json.JsonProperty("2108")]
		public string _2108 { get; set; }
		
		[Tag(1291)]
		[Newtonsoft.Json.JsonProperty("1291")]
		public string _1291 { get; set; }
	}
}
