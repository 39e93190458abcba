using Brivevex.Core.Extensions;
using Newtonsoft.Json;

namespace Brivevex.Core.Kkt.Commands.Receipt
{
    /// <summary>
    /// Данные покупателя (клиента)
    /// </summary>
    public class BuyerInfo
    {
        /// <summary>Данные покупателя (клиента)</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1227")]
        [Tag(1227)]
        public string _1227 { get; set; }

        /// <summary>Адрес покупателя (клиента)</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1228")]
        [Tag(1228)]
        public string _1228 { get; set; }

        /// <summary>Идентификатор партии товара, подлежащего маркировке, средствами измерений</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1243")]
        [Tag(1243)]
        public string _1243 { get; set; }

        /// <summary>Резервное поле 1</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1244")]
        [Tag(1244)]
        public string _1244 { get; set; }

        /// <summary>Резервное поле 2</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1245")]
        [Tag(1245)]
        public string _1245 { get; set; }

        /// <summary>Резервное поле 3</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1246")]
        [Tag(1246)]
        public string _1246 { get; set; }

        /// <summary>Контактные данные покупателя (клиента)</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1254")]
        [Tag(1254)]
        public string _1254 { get; set; }
    }
}
