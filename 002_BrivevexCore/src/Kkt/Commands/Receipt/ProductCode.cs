using Brivevex.Core.Extensions;
using Newtonsoft.Json;

namespace Brivevex.Core.Kkt.Commands.Receipt
{
    /// <summary>
    /// Кода товара маркировке
    /// </summary>
    public class ProductCode
    {
        /// <summary>Код товара</summary>
        /// <remarks>Структура</remarks>
        [JsonProperty("1300")]
        [Tag(1300)]
        public string _1300 { get; set; }

        /// <summary>Код товара</summary>
        /// <remarks>Структура</remarks>
        [JsonProperty("1305")]
        [Tag(1305)]
        public string _1305 { get; set; }

        /// <summary>Код товара</summary>
        /// <remarks>Структура</remarks>
        [JsonProperty("1306")]
        [Tag(1306)]
        public string _1306 { get; set; }
    }
}
