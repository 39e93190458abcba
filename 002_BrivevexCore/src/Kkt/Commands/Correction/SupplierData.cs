/*
 * Serialized by Json.NET under the numeric names "1171" and "1225"; ProductData and
 * ProductData_old nest it under property "1224".
 */
using Brivevex.Core.Extensions;
using Newtonsoft.Json;

namespace Brivevex.Core.Kkt.Commands.Correction
{
    public class SupplierData
    {
        /// <summary>ИНН поставщика</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1171")]
        public string _1171 { get; set; }

        /// <summary>Наименование поставщика</summary>
        /// <remarks>Реквизит</remarks>
        [JsonProperty("1225")]
        public string _1225 { get; set; }
    }
}
