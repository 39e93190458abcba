using Brivevex.Core.Extensions;
using Newtonsoft.Json;

namespace Brivevex.Core.Kkt.Commands.Receipt
{
    /// <summary>
    /// Industry details. All four fields are strings under keys 1262 to 1265, so dates and numbers
    /// go out as text in whatever form the caller supplies.
    /// </summary>
    public class Industry
    {
        /// <summary>Идентификатор федерального органа исполнительной власти</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1262")]
        [Tag(1262)]
        public string _1262 { get; set; }

        /// <summary>Дата документа основания</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1263")]
        [Tag(1263)]
        public string _1263 { get; set; }

        /// <summary>Номер нормативного правового акта федерального органа исполнительной власти</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1264")]
        [Tag(1264)]
        public string _1264 { get; set; }

        /// <summary>Значение отраслевого реквизита чека</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1265")]
        [Tag(1265)]
        public string _1265 { get; set; }
    }
}
