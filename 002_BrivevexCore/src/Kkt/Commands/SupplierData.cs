/*
 * Three string values keyed 1171, 1225 and 1226, nested under ProductData._1224; unset ones are
 * omitted on serialization.
 */
namespace Brivevex.Core.Kkt.Commands
{
	public class SupplierData
	{
		[Newtonsoft.Json.JsonProperty("1171")]
		public string _1171 { get; set; }

		[Newtonsoft.Json.JsonProperty("1225")]
		public string _1225 { get; set; }

		[Newtonsoft.Json.JsonProperty("1226")]
		public string _1226 { get; set; }
	}
}
