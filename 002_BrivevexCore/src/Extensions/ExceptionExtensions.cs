/*
 * Reads the HTTP response body and status code out of a WebException, and returns null for any
 * other exception or when the response can't be read.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace Brivevex.Core.Extensions
{
    public class WebExceptionInfo
    {
        public string Body { get; private set; }
        /// <summary>
        /// Nullable, but the only constructor sets it.
        /// </summary>
        public HttpStatusCode? ResponseCode { get; private set; }

        public WebExceptionInfo(string body, HttpStatusCode responseCode)
        {
            Body = body;
            ResponseCode = responseCode;
        }
    }

    public static class ExceptionExtensions
    {
        public static WebExceptionInfo TryGetWebExceptionInfo(this Exception ex)
        {
            var wEx = ex as WebException;
            if (wEx != null)
            {
                try
                {
                    // If Response is null, the resulting exception is caught below, and the method
                    // returns null.
                    using (var dataStream = wEx.Response.GetResponseStream())
                    {
                        // The body is decoded as UTF-8 whatever charset the response declares.
                        var reader = new StreamReader(dataStream, Encoding.UTF8);
                        var st = reader.ReadToEnd();

                        return new WebExceptionInfo(
                            body: st,
                            responseCode: ((HttpWebResponse)wEx.Response).StatusCode);
                    }
                }
                catch { }
            }
            return null;
        }
    }
}
