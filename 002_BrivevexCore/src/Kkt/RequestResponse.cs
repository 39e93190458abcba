/*
 * Carries one request's outcome: the parsed JSON reply, the HTTP status when known, an error flag
 * with its exception, and the raw body of a failed reply.
 */
using System;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brivevex.Core.Kkt
{
    public class RequestResponse
    {
        public string OnErrorRawResponse { get; set; }
        public JObject ConvertedResponse { get; set; }
        public bool HasError { get; set; }
        public Exception Exception { get; set; }
        public HttpStatusCode? ResponseCode { get; set; }
    }
}
