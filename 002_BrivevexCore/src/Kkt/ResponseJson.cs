/*
 * Typed form of a reply with COMMAND, RESULT, DATA and an error description; ToDataType wraps a
 * data object and leaves the other fields unset. IsOK compares RESULT with
 * KktConstants.SuccessfullResult and, being JsonIgnore, is neither written to nor read from JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Brivevex.Core.Kkt.Commands;
using Brivevex.Core.Constants;

namespace Brivevex.Core.Kkt
{
    public static class ResponseJson
    {
        public static ResponseJson<TData> ToDataType<TData>(TData data) where TData: ErrorResponseData, new()
        {
            return new ResponseJson<TData>()
            {
                DATA = data
            };
        }
    }

    public class ResponseJson<TData> 
        where TData: ErrorResponseData, new()
    {
        public string COMMAND { get; set; }
        public string RESULT { get; set; }
        public TData DATA { get; set; }
        public string ErrorDescription { get; set; }
        [JsonIgnore]
        public bool IsOK => RESULT == KktConstants.SuccessfullResult;
    }
}
