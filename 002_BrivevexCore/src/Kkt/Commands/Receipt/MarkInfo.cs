/*
 * Carries four string values that Json.NET writes under the numeric keys 2000, 2100, 2101 and
 * 2110, each also marked with a Tag attribute of the same number.
 */
using Brivevex.Core.Extensions;
using Newtonsoft.Json;

namespace Brivevex.Core.Kkt.Commands.Receipt
{
    /// <summary>
    /// In each property the JsonProperty key and the Tag number match, so changing one without the
    /// other splits the JSON name from the tag.
    /// </summary>
    public class MarkInfo
    {
        /// <summary>Unknown</summary>
        /// <remarks>Структура</remarks>
        [JsonProperty("2000")]
        [Tag(2000)]
        public string _2000 { get; set; }

        /// <summary>Unknown</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("2100")]
        [Tag(2100)]
        public string _2100 { get; set; }

        /// <summary>Unknown</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("2101")]
        [Tag(2101)]
        public string _2101 { get; set; }

        /// <summary>Unknown</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("2110")]
        [Tag(2110)]
        public string _2110 { get; set; }
    }
}
