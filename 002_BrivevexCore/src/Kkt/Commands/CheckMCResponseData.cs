/*
 * Response data for CHECK_MC. It adds numbered tag strings and three result fields to the common
 * error fields that ErrorResponseData supplies.
 */
namespace Brivevex.Core.Kkt.Commands
{
	public class CheckMCResponseData : ErrorResponseData
	{
		[Tag(2106)]
		[Newtonsoft.Json.JsonProperty("2106")]
		public string _2106 { get; set; }

		/// <summary>
		/// OFFLINE_RES, ONLINE_RES and CHECKED_MC carry neither Tag nor JsonProperty, so
		/// Newtonsoft.Json matches them by their exact property names.
		/// </summary>
		public string OFFLINE_RES { get; set; }

		public string ONLINE_RES { get; set; }
		public string CHECKED_MC { get; set; }

		[Tag(2114)]
		[Newtonsoft.Json.JsonProperty("2114")]
		public string _2114 { get; set; }

		[Tag(2105)]
		[Newtonsoft.Json.JsonProperty("2105")]
		public string _2105 { get; set; }

		[Tag(2005)]
		[Newtonsoft.Json.JsonProperty("2005")]
		public string _2005 { get; set; }

		[Tag(2109)]
		[Newtonsoft.Json.JsonProperty("2109")]
		public string _2109 { get; set; }

		[Tag(2101)]
		[Newtonsoft.Json.JsonProperty("2101")]
		public string _2101 { get; set; }

		[Tag(2100)]
		[Newtonsoft.Json.JsonProperty("2100")]
		public string _2100 { get; set; }
	}
}
