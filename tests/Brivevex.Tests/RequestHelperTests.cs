/*
 * Checks RequestHelper's exchange with a register. An error status is reported together with the
 * parsed reply body, a raw TCP request ends even when the server keeps its connections open, and
 * EscapeQuotes repairs reply text with bare inner quotes so that it parses.
 */
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Brivevex.Core;
using Brivevex.Core.Kkt;
using KktDevice;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Brivevex.Tests
{
    /// <summary>The HTTP exchange with the register and the repair of the reply text that the search reads.</summary>
    public class RequestHelperTests
    {
        [Fact]
        public void ErrorStatus_IsReportedAsAnErrorWithItsStatus()
        {
            int port = KktDeviceServer.FreePort();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                // Answers exactly two requests, one for the synchronous call and one for the async
                // call, each with status 500 and a JSON body. server.Wait below proves that both
                // were served.
                var server = Task.Run(() =>
                {
                    for (int i = 0; i < 2; i++)
                    {
                        var context = listener.GetContext();
                        byte[] body = Encoding.UTF8.GetBytes("{\"COMMAND\":\"READ\",\"RESULT\":\"FN_TIMEOUT\",\"DATA\":{}}");
                        context.Response.StatusCode = 500;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                });
                var host = new KktHostInfo("127.0.0.1", port);
                var request = JObject.Parse("{\"COMMAND\":\"READ\",\"DATA\":{}}");

                var response = RequestHelper.MakePostRequest(request, host, false);
                var asyncResponse = RequestHelper.MakePostRequestAsync(request, host, false).Result;

                Assert.True(response.HasError);
                Assert.Equal(HttpStatusCode.InternalServerError, response.ResponseCode);
                // Even with an error status the body is still parsed, so the register's RESULT
                // code can be read.
                Assert.Equal("FN_TIMEOUT", (string)response.ConvertedResponse["RESULT"]);
                Assert.True(asyncResponse.HasError);
                Assert.Equal(HttpStatusCode.InternalServerError, asyncResponse.ResponseCode);
                server.Wait();
            }
        }

        [Fact]
        public void RawTcpRequest_EndsWithTheReplyOfAServerThatKeepsConnectionsOpen()
        {
            using (var device = new KktDeviceServer("127.0.0.1", KktDeviceServer.FreePort(), "0000000333"))
            {
                device.Start();
                // Runs on a pool task so that a hang fails the test through the 10-second wait
                // instead of blocking it.
                var exchange = Task.Run(() => RequestHelper.SendPostRequestByTcpClient("http://127.0.0.1:" + device.Port + "/", "{\"COMMAND\":\"READ\",\"DATA\":{}}"));

                Assert.True(exchange.Wait(10000), "the exchange did not end");
                Assert.Equal("0000000333", (string)JObject.Parse(exchange.Result)["DATA"]["KKT_SERIAL"]);
            }
        }

        /// <summary>
        /// The third case has bare quotes inside the value of A, which plain JSON parsing rejects.
        /// EscapeQuotes must escape those quotes but keep the structural ones, whatever the key's
        /// position. The second case checks that an empty value stays empty.
        /// </summary>
        [Theory]
        [InlineData("{\"A\":\"x\",\"B\":[\"1\",\"2\"]}", "x")]
        [InlineData("{\"A\":\"\",\"B\":\"y\"}", "")]
        [InlineData("{\"B\":\"y\",\"A\":\"say \"hi\"\"}", "say \"hi\"")]
        public void EscapeQuotes_GivesJsonThatParsesToTheValues(string raw, string a)
        {
            string json = RequestHelper.EscapeQuotes(raw);

            Assert.Equal(a, (string)JObject.Parse(json)["A"]);
        }
    }
}
