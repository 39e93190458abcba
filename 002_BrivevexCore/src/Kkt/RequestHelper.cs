/*
 * Posts a JSON command to the register's HTTP address and returns the reply parsed into a
 * RequestResponse. MakePostRequest and MakePostRequestAsync both serialize the JObject compactly
 * and send it through the HttpClient-based PostRequestV4 or PostRequestAsyncV4. They log the
 * request and reply when LogRequests is set, and HandleRequestException turns any exception into
 * an error result. The older variants reach the register through HttpWebRequest, a hand-written
 * HTTP request on a TcpClient, or a raw socket; GetHttpBody, EscapeQuotes and the code page 866
 * reader serve those paths.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using NLog;
using Newtonsoft.Json.Linq;

namespace Brivevex.Core.Kkt
{
    public static class RequestHelper
    {
       private static ILogger Logger = LogManager.GetLogger(nameof(RequestHelper));

        /// <summary>
        /// Static switch shared by the whole process and read on every call. When true, each
        /// successful request and its parsed reply are written at Info level. Failures are logged
        /// by HandleRequestException whatever its value.
        /// </summary>
        public static bool LogRequests { get; set; } = false;

        static RequestHelper()
        {
            // Code page 866 (ConvertTo_CP866) exists on .NET only once this provider is registered.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// The request and reply are logged only after PostRequestV4 returns, so nothing is logged
        /// here when it throws. Any exception, including one wrapped by the blocking calls in
        /// PostRequestV4, is returned as an error result from HandleRequestException.
        /// </summary>
        public static RequestResponse MakePostRequest(JObject json, KktHostInfo con, bool convertFrom866)
        {            
            try
            {
                string post_json = json.ToString(Newtonsoft.Json.Formatting.None);
                RequestResponse result = PostRequestV4(con, post_json);

                if (LogRequests)
                {
                    Logger.Info("\r\nREQUEST +++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++\r\n" 
                        + post_json + "\r\n" +
                        "RESPONSE----------------------------------------------------------------------\r\n" + 
                        (result.ConvertedResponse?.ToString() ?? "NULL") + "\r\nEND ============================================================================");
                }
               
                return result;
            }
            catch (Exception ex)
            {
                // JObject.ToString() without arguments gives the indented form, so the logged
                // request differs in layout from the compact text that was sent.
                return HandleRequestException(ex, json != null ? json.ToString() : null, con.HttpAddress);                
            }            
        }

        /// <summary>
        /// Same flow as MakePostRequest, but the send and read are awaited, so exceptions reach the
        /// catch unwrapped rather than inside an AggregateException.
        /// </summary>
        public static async Task<RequestResponse> MakePostRequestAsync(JObject json, KktHostInfo con, bool convertFrom866)
        {
            try
            {
                string jsonStr = json.ToString(Newtonsoft.Json.Formatting.None);

                RequestResponse result = await PostRequestAsyncV4(con, jsonStr);

                if (LogRequests)
                {
                    Logger.Info("\r\nREQUEST +++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++\r\n"
                        + jsonStr + "\r\n" +
                        "RESPONSE----------------------------------------------------------------------\r\n" +
                        (result.ConvertedResponse?.ToString() ?? "NULL") + "\r\nEND ============================================================================");
                }

                return result;
            }
            catch (Exception ex)
            {
                return HandleRequestException(ex, json?.ToString(), con.HttpAddress);                
            }
        }

        [Obsolete("До поддержки ФФД 1.2")]
        private static RequestResponse PostRequestV1(KktHostInfo con, string post_json, bool convertFrom866)
        {
            // GetResponse throws a WebException for a non-success status, and
            // HandleRequestException can read the error body from it. Reaching the next line
            // therefore means the status was OK, which is why ResponseCode is fixed below.
            HttpWebResponse response = SendPostRequest(con.HttpAddress, post_json);

            string responseString = convertFrom866 ? ConvertTo_CP866(response.GetResponseStream()) : ConvertTo_UTF(response.GetResponseStream());

            return new RequestResponse()
            {
                ResponseCode = HttpStatusCode.OK,
                ConvertedResponse = JObject.Parse(responseString)
            };
        }

        private static RequestResponse PostRequestV2(KktHostInfo con, string post_json)
        {
            string rawResponse = SendPostRequestByTcpClient(con.HttpAddress, post_json);            

            // Keeps the text from the first '{' through the last '}', dropping anything around the
            // JSON object. For xx{"a":1} the start is 2 and the end is 8 + 1 = 9, so Substring(2,
            // 7) yields {"a":1}. With no braces the indexes are -1 and 0, and Substring throws.
            int startBracketNdx = rawResponse.IndexOf('{');
            int lastBracketNdx = rawResponse.LastIndexOf('}') + 1;
            string body = rawResponse.Substring(startBracketNdx, lastBracketNdx - startBracketNdx);

            return new RequestResponse()
            {
                ResponseCode = HttpStatusCode.OK,
                ConvertedResponse = JObject.Parse(body)
            };
        }

        private static RequestResponse PostRequestV3(KktHostInfo con, string post_json)
        {
            var ipAddr = IPAddress.Parse(con.Ip);
            var localEndPoint = new IPEndPoint(ipAddr, con.Port);

            // Creation TCP/IP Socket using Socket Class Constructor
            Socket listener = new Socket(ipAddr.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            string responseString = null;

            try
            {
                listener.Connect(con.Ip, con.Port);

                listener.Listen(10);            

                while (true) 
                {
                    var clientSocket = listener.Accept();

                    // Data buffer
                    byte[] bytes = new Byte[2048];                   
                    do
                    {
                        // till we find "<EOF>" then loop will exit
                        var currentResult = clientSocket.Receive(bytes);
                        responseString += Encoding.UTF8.GetString(bytes, 0, currentResult);
                    }
                    while (responseString.IndexOf("<EOF>") <= -1);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }

            int startBracketNdx = responseString.IndexOf('{');
            int lastBracketNdx = responseString.LastIndexOf('}') + 1;
            string body = responseString.Substring(startBracketNdx, lastBracketNdx - startBracketNdx);

            return new RequestResponse()
            {
                ResponseCode = HttpStatusCode.OK,
                ConvertedResponse = JObject.Parse(body)
            };
        }

        private static RequestResponse PostRequestV4(KktHostInfo con, string post_json)
        {
            // ServicePointManager settings are static, so they apply to the whole process and not
            // only to this call.
            ServicePointManager.Expect100Continue = false;
            ServicePointManager.UseNagleAlgorithm = false;

            using HttpClient httpClient = new HttpClient();
            var content = new StringContent(post_json, Encoding.UTF8, "application/json");
            var response = httpClient.PostAsync(con.HttpAddress, content);
            // Blocking on Result waits for the reply; a failed send surfaces as an
            // AggregateException, which MakePostRequest hands to HandleRequestException.
            using var httpResponse = response.Result;
            var responseJson = httpResponse.Content?.ReadAsStringAsync().Result;

            // ResponseCode is the actual HTTP status, and an error status sets HasError; a non-JSON
            // error body makes JObject.Parse throw, which leads into HandleRequestException.
            return new RequestResponse()
            {
                ResponseCode = httpResponse.StatusCode,
                HasError = !httpResponse.IsSuccessStatusCode,
                ConvertedResponse = JObject.Parse(responseJson)
            };
        }

        private static async Task<RequestResponse> PostRequestAsyncV4(KktHostInfo con, string post_json)
        {
            ServicePointManager.Expect100Continue = false;
            ServicePointManager.UseNagleAlgorithm = false;

            using HttpClient httpClient = new HttpClient();
            var content = new StringContent(post_json, Encoding.UTF8, "application/json");
            using var response = await httpClient.PostAsync(con.HttpAddress, content);
            var responseJson = await response.Content?.ReadAsStringAsync();

            return new RequestResponse()
            {
                ResponseCode = response.StatusCode,
                HasError = !response.IsSuccessStatusCode,
                ConvertedResponse = JObject.Parse(responseJson)
            };
        }

        /// <summary>
        /// Decodes with code page 866 (its provider is registered by the static constructor); the
        /// decoded text then has its quotes escaped so it can be parsed.
        /// </summary>
        public static string ConvertTo_CP866(Stream response)
        {
            string responseString = null;
            Encoding encoding = Encoding.GetEncoding(866);
            // Disposing the reader also closes the passed stream.
            using (StreamReader reader = new StreamReader(response, encoding))
                responseString = reader.ReadToEnd();
            return EscapeQuotes(responseString); // Иначе будет ошибка при конвертации из строки в JSON.
        }

        public static string ConvertTo_UTF(Stream response)
        {
            // The reader, and with it the passed stream, is disposed before returning, so the
            // stream cannot be read again.
            using (StreamReader reader = new StreamReader(response, Encoding.UTF8))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// Builds a one-shot POST with a 10 second timeout and no keep-alive, writes the body, and
        /// returns the response unread for the caller to consume and dispose.
        /// </summary>
        public static HttpWebResponse SendPostRequest(string httpAddress, string postJsonBody)
        {
            var request = (HttpWebRequest)HttpWebRequest.Create(httpAddress);
            request.Method = "POST";
            request.ContentType = "application/json";
            // ContentLength counts UTF-8 bytes. This matches what the StreamWriter below writes,
            // because its default encoding is UTF-8 without a byte order mark; a different count
            // would break the request.
            request.ContentLength = Encoding.UTF8.GetByteCount(postJsonBody);
            request.KeepAlive = false;
            request.Timeout = 10000;

            using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                streamWriter.Write(postJsonBody);                

            return (HttpWebResponse)request.GetResponse();
        }

        /// <summary>
        /// Speaks HTTP/1.1 by hand over a TcpClient. It connects to the host and port of the URI,
        /// writes headers and body in one buffer, reads the whole reply as text, and returns only
        /// its body through GetHttpBody.
        /// </summary>
        public static string SendPostRequestByTcpClient(string httpAddress, string postJsonBody)
        {
            var uri = new Uri(httpAddress);

            ServicePointManager.Expect100Continue = false;
            ServicePointManager.UseNagleAlgorithm = false;
            // The |= adds TLS 1.1 and 1.2 to the protocols already enabled without removing any.
            ServicePointManager.SecurityProtocol |= (SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12);
            var client = new TcpClient(uri.Host, uri.Port);
            // NoDelay sends the small request at once instead of holding it back to batch it. The
            // 1000 ms timeouts apply to sending only, so the read below is not bounded by them.
            client.Client.NoDelay = true;
            client.Client.SendBufferSize = 8192;
            client.Client.SendTimeout = 1000;
            client.SendBufferSize = 8192;
            client.SendTimeout = 1000;

            string responseString = null;
            using (NetworkStream networkStream = client.GetStream())
            {
                var requestBuilder = new StringBuilder();
                // The request line uses PathAndQuery, so a path /api with query x=1 is sent as
                // POST /api?x=1 HTTP/1.1. AppendLine ends each header line with
                // Environment.NewLine.
                requestBuilder.Append("POST ").Append(uri.PathAndQuery).AppendLine(" HTTP/1.1");
                requestBuilder.Append("Host: ").AppendLine(uri.Host);                
                // The reply is read to the end of the stream, so the register must close the
                // connection after it.
                requestBuilder.AppendLine("Connection: close");
                requestBuilder.AppendLine("Content-Type: application/json");
                // The header value is the UTF-8 byte count of the body, matching the UTF-8
                // encoding of the whole request below; for non-ASCII text it exceeds the character
                // count.
                requestBuilder.Append("Content-Length: ").AppendLine(Encoding.UTF8.GetByteCount(postJsonBody).ToString());

                requestBuilder.AppendLine();
                requestBuilder.Append(postJsonBody);

                string request = requestBuilder.ToString();
                byte[] writeBuffer = Encoding.UTF8.GetBytes(request);
                networkStream.Write(writeBuffer, 0, writeBuffer.Length);


                string rawResponse = string.Empty;

                // StreamReader decodes the reply as UTF-8 by default, and disposing it also
                // disposes networkStream.
                using (var reader = new StreamReader(networkStream))
                {
                    // ReadToEnd returns once the register closes the connection, as the request asks.
                    rawResponse = reader.ReadToEnd();
                }

                responseString = GetHttpBody(rawResponse);
                                
            }            

            client.Close();            

            return responseString;
        }

        /// <summary>
        /// HasError and Exception are set on every result. Only a WebException that carries a
        /// response adds the status code, the raw body read as UTF-8, and the parsed body when that
        /// body is JSON. Any other exception, such as the AggregateException from PostRequestV4 or
        /// a JSON parse failure, leaves ResponseCode, OnErrorRawResponse and ConvertedResponse
        /// null.
        /// </summary>
        public static RequestResponse HandleRequestException(Exception ex, string requestJson, string requestAddress)
        {
            RequestResponse result = new RequestResponse();

            result.HasError = true;
            result.Exception = ex;

            string responseString = null;
            WebException wEx = ex as WebException;
            if (wEx != null)
            {
                // Reading the error body is best effort; a failure there is swallowed so the
                // original exception is still logged and returned.
                try
                {
                    if (wEx.Response != null)
                    {
                        using (var s = wEx.Response.GetResponseStream())
                        {
                            responseString = new StreamReader(s, Encoding.UTF8).ReadToEnd();
                            result.ResponseCode = (wEx.Response as HttpWebResponse)?.StatusCode;
                            result.OnErrorRawResponse = responseString;
                        }
                    }
                }
                catch { }
            }

            string exceptionMessage = ex?.Message;

            Logger.Error(ex, $"MakePostRequest exception.\r\n" +
                $"MESSAGE:'{(exceptionMessage == null ? "NULL" : exceptionMessage)}'\r\n" +
                $"REQUEST:'{(requestJson == null ? "NULL" : requestJson.ToString())}'\r\n" +
                $"CONNECT:'{(string.IsNullOrEmpty(requestAddress) ? "EMPTY" : requestAddress)}'\r\n" +
                $"RESPONSE:'{(string.IsNullOrEmpty(responseString) ? "NULL" : responseString)}'");

            if (!string.IsNullOrEmpty(responseString))
            {
                // A body that isn't JSON leaves ConvertedResponse null but keeps
                // OnErrorRawResponse, so callers can still see the raw text.
                try
                {
                    result.ConvertedResponse = JObject.Parse(responseString);                    
                }
                catch
                {                    
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// Escapes double quotes inside string values, each taken from a ":" to the next "," or,
        /// for the last one, to "} or "]}. For {"A":"x"y","B":"z"}, the first value starts at 6 and
        /// its "," is at 9, so x"y becomes x\"y. The scan resumes at 12 and takes z up to the "} at
        /// 17. It then finds no further ":" and returns {"A":"x\"y","B":"z"}.
        /// </summary>
        public static String EscapeQuotes(string rawJson)
        {
            // Positions are always taken from the unchanged rawJson while edits go to the builder,
            // so inserted backslashes never shift later indexes.
            StringBuilder json = new StringBuilder(rawJson);
            int startTagNameIndex = 0;
            int contentStartIndex = 0;
            int contentEndIndex = 0;

            contentStartIndex = rawJson.IndexOf("\":\"", startTagNameIndex) + 3; // 3 - кол-во символов между ":" и "
            contentEndIndex = rawJson.IndexOf("\",\"", startTagNameIndex) - contentStartIndex;

            // IndexOf gives -1 when no separator is left, which the + 3 turns into 2.
            while ((contentStartIndex > 2) && (startTagNameIndex < rawJson.Length))
            {
                if (contentEndIndex < 0)
                {
                    contentEndIndex = rawJson.IndexOf("\"}", startTagNameIndex) - contentStartIndex;
                    if (contentEndIndex < 0)
                    {
                        contentEndIndex = rawJson.IndexOf("\"]}", startTagNameIndex) - contentStartIndex;
                    }
                    if (contentEndIndex < 0)
                        break;
                }

                string content = rawJson.Substring(contentStartIndex, contentEndIndex);
                // Replace acts on every occurrence of the same text in the whole builder, not only
                // at this position; a value that appears twice is escaped in both places.
                // An empty value has nothing to escape (and Replace refuses an empty text).
                if (content.Length > 0)
                    json.Replace(content, content.Replace("\"", "\\\""));
                // The 3 skips the ","-style separator that follows the value; after the last value
                // of the text it stops at the end.
                startTagNameIndex = Math.Min(contentStartIndex + contentEndIndex + 3, rawJson.Length);
                contentStartIndex = rawJson.IndexOf("\":\"", startTagNameIndex) + 3;
                contentEndIndex = rawJson.IndexOf("\",\"", startTagNameIndex) - contentStartIndex;
            }

            return json.ToString();
        }

        #region Chunk parsing
        private struct ChunkSizeInfo
        {
            public ChunkSizeInfo(Int32 size, Int32 offset)
            {
                Size = size;
                Offset = offset;
            }

            public Int32 Offset { get; }

            public Int32 Size { get; }
        }

        /// <summary>
        /// Reads a chunk-size line one byte at a time. It needs a CRLF first, then digits, and
        /// stops after the second CRLF; each byte read before an 'f' advances offset. For
        /// \r\n12\r\n the first CRLF makes chunkSize 1, '1' gives 1, '2' shifts that to 16 and adds
        /// 2, and the second CRLF ends the loop returning 18, which is hex 12.
        /// </summary>
        private static Int32 ReadChunkLength(NetworkStream responseStream, ref int offset)
        {
            int chunkSize = 0;
            int hex = -1;
            byte[] currByteArray = new byte[1];
            bool strEndFound = false;
            bool eofFound = false;

            int n = 0;
            do
            {
                int read = responseStream.Read(currByteArray, 0, 1);
                if (read < 1)
                    break;
                byte currentByte = currByteArray[0];

                if (eofFound)
                {
                    if (currentByte == '\r')
                    {
                        strEndFound = true;
                    }
                    else if (currentByte == '\n')
                    {
                        return hex;
                    }
                    else
                    {
                        n += 1;
                        if (n >= 3)
                            return hex;
                    }
                }
                else
                {
                    offset += 1;
                    switch (currentByte)
                    {
                        case (byte)'\r':      // CR
                            strEndFound = true;
                            continue;
                        case (byte)'\n':     // LF
                            if (!strEndFound) break;
                            chunkSize++;
                            strEndFound = false;
                            continue;
                        // An 'f' switches to end mode: the result becomes -1 and is returned at
                        // the next LF, after three other bytes, or at the end of the stream.
                        case (byte)'f':
                            offset += 1;
                            offset += 1;
                            hex = -1;
                            eofFound = true;
                            continue;
                        default:
                            break;
                    }

                    if (chunkSize == 0)
                        throw new InvalidOperationException($"Считываемый chunk не имеет признака начала. Индекс {offset}");

                    // XOR with 48, the code of '0', turns digits '0' to '9' into their value. The
                    // total is shifted by one hex digit only once it is above zero, so leading
                    // zeros add nothing.
                    if (hex > 0)
                        hex <<= 4;
                    else
                        hex = 0;

                    hex |= (48 ^ currentByte);
                }
            }
            while (chunkSize < 2);

            return hex;
        }
        #endregion

        #region HTTP Parse
        private static readonly char[] _headerStop = new[] { '\n', '\r' };

        /// <summary>
        /// Separates headers from body at the first blank line and returns the body. An empty input
        /// comes back as is, while a reply without a body, or any exception, gives an empty string.
        /// For a chunked body 5\r\nhello\r\n0 the lines are 5, hello and 0; only odd positions are
        /// kept, giving hello.
        /// </summary>
        private static string GetHttpBody(string rawHttpResponse)
        {
            try
            {
                if (String.IsNullOrEmpty(rawHttpResponse))
                    return rawHttpResponse;

                var headAndBody = rawHttpResponse.Split(new string[] { "\r\n\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                if (headAndBody.Length < 2)
                    return String.Empty;

                var httpHead = headAndBody[0];
                var httpDataString = headAndBody[1];

                if (String.IsNullOrEmpty(httpDataString))
                    return httpDataString;

                // The header match is exact and case-sensitive, so a header written any other way
                // leaves the body as it is.
                if (httpHead?.Contains("Transfer-Encoding: chunked") == true)
                {
                    var httpDataStrings = httpDataString.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                    var buffer = new StringBuilder();
                    for (int i = 0; i < httpDataStrings.Length; i++)
                    {
                        if (i % 2 != 0) //пропускаем даные определения длинны данных
                            buffer.Append(httpDataStrings[i]);
                    }

                    return buffer.ToString();
                }

                return httpDataString;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"Parse raw HTTP response exception.\r\nRawReponse: '{rawHttpResponse}'");
            }

            return String.Empty;
        }
        #endregion
    }
}
