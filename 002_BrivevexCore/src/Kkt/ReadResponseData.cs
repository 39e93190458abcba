/*
 * Holds the data part of a READ reply. Properties are filled by JSON deserialization by name.
 * OFD_URL and OISM_URL go through SitePortConverter, which is given the JSON key name.
 * ParseFfdVersion turns the raw FFD_VERSION text into the shared enum.
 */
using Brivevex.Core.Kkt.Commands;
using System.Net.NetworkInformation;
using Brivevex.Core.Kkt.JsonConverters;
using Newtonsoft.Json;

namespace Brivevex.Core.Kkt
{
    public class ReadResponseData : ErrorResponseData
    {
        public KktFnState KKT_STATE { get; set; }
        public string KKT_SERIAL { get; set; }
        public string KKT_VERSION { get; set; }
        public string KKT_RN { get; set; }
        public string FFD_VERSION { get; set; }
        public string FW_VERSION { get; set; }
        public string FN_SERIAL { get; set; }
        public string SHIFT_STATE { get; set; }
        public string KKT_MAC { get; set; }
        public string KKT_TIME { get; set; }
        public string OFD_NAME { get; set; }
        [JsonConverter(typeof(SitePortConverter), "OFD_URL")]
        public SitePort OFD_URL { get; set; }
        [JsonConverter(typeof(SitePortConverter), "OISM_URL")]
        public SitePort OISM_URL { get; set; }

        /// <summary>
        /// Maps "2" to 1.05, "3" to 1.1 and "4" to 1.2; null or any other text, "1" included, gives
        /// UnKnown.
        /// </summary>
        public ENUMS.FfdVersion ParseFfdVersion()
        {
            if (FFD_VERSION == null)
                return ENUMS.FfdVersion.UnKnown;
            switch (FFD_VERSION)
            {
                case "2": return ENUMS.FfdVersion.v_1_05;
                case "3": return ENUMS.FfdVersion.v_1_1;
                case "4": return ENUMS.FfdVersion.v_1_2;
                default: return ENUMS.FfdVersion.UnKnown;
            }
        }
    }
}
