/*
 * Restarts the KKT, treating a dropped connection as an expected part of the restart. SendRestart
 * posts the request itself and returns null only when the socket is reset. In that case Execute
 * checks that the device is back by polling it with ReadKktCommand instead of parsing a reply. Any
 * other reply goes through the shared HandleResponse. Unexpected exceptions end in an ERROR
 * response with a generic description that points to the log.
 */
using Brivevex.Core.Constants;
using Brivevex.Core.Kkt.Commands;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Sockets;

namespace Brivevex.Core.Kkt.Commands
{
    public class RestartCommand : EmptyStandartRequestCommand<ErrorResponseData>
    {
        public TimeSpan Timeout { get; set; }

        public RestartCommand(KktHostInfo connectionInfo) : base(KktCommandNames.RESTART, connectionInfo)
        {
        }

        public override ResponseJson<ErrorResponseData> Execute()
        {
            try
            {
                // Response is created before the null check so that the polling branch has an
                // envelope to fill.
                var requestResponse = SendRestart();
                Response = new ResponseJson<ErrorResponseData>();
                Response.COMMAND = Name;
                if (requestResponse == null) // Если был таймаут то будем читать состояние
                {
                    // Up to two reads are made. For example, a failed first read moves
                    // currentAttempt to 1, and a successful second read then ends the loop as a
                    // success.
                    int readAttempts = 2;
                    var currentAttempt = 0;
                    var readKktCommand = new ReadKktCommand(m_ConnectionInfo);
                    var successfulResult = false;
                    ResponseJson<ReadResponseData> readResponse = null;

                    while (readAttempts > currentAttempt)
                    {
                        readResponse = readKktCommand.Execute();

                        if (readResponse.IsOK)
                        {
                            successfulResult = true;
                            break;
                        }
                        else
                        {
                            currentAttempt++;
                            continue;
                        }
                    }

                    if (successfulResult)
                    {
                        Response.RESULT = KktConstants.SuccessfullResult;
                    }
                    else
                    {
                        // After two failed reads, only the last read's description is kept, and
                        // RESULT is not set here.
                        Response.ErrorDescription = readResponse?.ErrorDescription;
                    }

                    // Returns early so HandleResponse never runs on the null reply.
                    return Response;
                }
                else
                {
                    // Non-reset replies, including those built by HandleRequestException, use the
                    // same handling as other empty-request commands.
                    HandleResponse(requestResponse);
                }
            }
            catch (Exception ex)
            {
                HandleExecuteException(ex);
                if (Response != null)
                {
                    // Overwrites whatever description HandleExecuteException derived, leaving the
                    // details in the log only.
                    Response.ErrorDescription = "Неожиданный ответ. Подробности в журнале логирования";
                }
            }
            return Response;
        }

        private RequestResponse SendRestart()
        {
            string jsonRequest = null;
            try
            {
                // Serialized with default settings, unlike the base Execute, which drops nulls.
                jsonRequest = JsonConvert.SerializeObject(Request, Formatting.None);
                var responseStream = RequestHelper.SendPostRequest(m_ConnectionInfo.HttpAddress, jsonRequest);

                // The body is converted to UTF before parsing. Invalid JSON throws and lands in
                // the general catch below.
                var rawResponse = RequestHelper.ConvertTo_UTF(responseStream.GetResponseStream());

                return new RequestResponse()
                {
                    ResponseCode = responseStream.StatusCode,
                    ConvertedResponse = Newtonsoft.Json.Linq.JObject.Parse(rawResponse)
                };
            }
             //Обработка таймаута
            catch (WebException ex) when (ex.GetBaseException() is SocketException socketException && socketException.SocketErrorCode == SocketError.ConnectionReset)
            {
                // Only a WebException whose base is a ConnectionReset SocketException reaches
                // here; this null is what Execute reads as a restart in progress.
                return null;
            }
            catch (Exception ex)
            {
                // Every other failure becomes a RequestResponse built by RequestHelper, together
                // with the request text and address.
                return RequestHelper.HandleRequestException(ex, jsonRequest, m_ConnectionInfo?.HttpAddress);
            }
        }
    }
}
