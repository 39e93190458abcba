/*
 * Base class for commands whose request carries no data. The Request getter builds the envelope
 * from the command name and an empty object. Execute posts it through RequestHelper and passes the
 * reply to HandleResponse. Any exception from the post or from reading the reply goes to
 * HandleExecuteException, which swaps in an ERROR response. Execute then returns Response in every
 * path that does not rethrow.
 */
using Newtonsoft.Json.Linq;
using System;

namespace Brivevex.Core.Kkt.Commands
{
	public abstract class EmptyRequestCommand<TRequest, TResponse, TResponseData> :
		KktCommandBase<TRequest, object, TResponse, TResponseData>
		where TRequest : RequestJson<object>, new()
		where TResponse : ResponseJson<TResponseData>, new()
		where TResponseData : ErrorResponseData, new()
	{
        private static readonly object m_EmptyObject = new { };

        public sealed override TRequest Request
		{
			// A new envelope is built on every read, so changes made to a returned request are
			// lost.
			get
			{
				var request = new TRequest();
				request.COMMAND = Name;
				// One shared anonymous object with no members serializes as {}.
				request.DATA = m_EmptyObject;
				return request;
			}

			// Assignments are discarded because the request is always derived from Name.
			set
			{
			}
		}

		public EmptyRequestCommand(string name, KktHostInfo connectionInfo) : base(name, connectionInfo)
		{
		}

		public virtual TResponse Execute()
		{
			try
			{
				// Nulls are dropped so that unset envelope fields are left out of the posted JSON.
				var requestResponse = RequestHelper.MakePostRequest(JObject.FromObject(Request,
				new Newtonsoft.Json.JsonSerializer() {NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore}
				), m_ConnectionInfo, In866);
				HandleResponse(requestResponse);
			}
			catch(Exception ex)
			{
				HandleExecuteException(ex);
			}

			return Response;
		}

		protected void HandleResponse(RequestResponse response)
		{
			// The parsed reply may be null, for example when the post failed before any body was
			// read.
			var convertedResponse = response?.ConvertedResponse;

			try
			{
				Response = DeserializeResponse(convertedResponse);

				// A description is filled in only when the reply reports failure. If none is
				// found, the transport exception message is the fallback on the next check.
				if(!Response.IsOK)
				{
					Response.ErrorDescription = KktErrorDescriptions.TryGetKktErrorDescription(convertedResponse);
				}

                if (string.IsNullOrEmpty(Response.ErrorDescription) && response.Exception != null)
                {
                    Response.ErrorDescription = response.Exception.Message;
                }

			}
			catch(Exception ex)
			{
				HandleExecuteException(ex, convertedResponse);
			}
		}

		protected void HandleExecuteException(Exception ex, JObject convertedResponse = null)
		{
			Logger.Error(ex, "KktCommand '" + Name + "' Execute exception.\r\n" + "CONNECT:'" + (m_ConnectionInfo == null ? "NULL" : string.IsNullOrEmpty(m_ConnectionInfo.HttpAddress) ? "EMPTY" : m_ConnectionInfo.HttpAddress) + "'");

			// Replaces any partially filled Response, so callers see RESULT "ERROR" rather than a
			// half-read reply.
			Response = new TResponse()
			{
				COMMAND = Name,
				RESULT = "ERROR"
			};

			if(convertedResponse != null)
			{
				Response.ErrorDescription = KktErrorDescriptions.TryGetKktErrorDescription(convertedResponse);
			}
		}

		public sealed override TResponse Execute(object request)
		{
			// The argument is ignored; the request always comes from the Request getter.
			Execute();
			return Response;
		}
	}
}
