/*
 * Builds a JSON request from a command name and a data object, posts it to the host in
 * m_ConnectionInfo through RequestHelper, and turns the reply into a typed response. Execute and
 * ExecuteAsync wrap the data in a new TRequest. ExecuteInternal and ExecuteInternalAsync then
 * serialize it without null members, add TIMESTAMP if it is missing, post it and deserialize the
 * reply. The public entry points log any exception and return null, while the internal ones
 * rethrow it wrapped with the request JSON, the host address and the response JSON. Request and
 * Response hold the objects of the last call and are overwritten by each call on the instance.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Brivevex.Core.Kkt.Commands.Receipt;
using Newtonsoft.Json.Linq;
using NLog;

namespace Brivevex.Core.Kkt.Commands
{
	public abstract class KktCommandBase<TRequest, TRequestData, TResponse, TResponseData> : KktCommandBase
		where TRequest : RequestJson<TRequestData>, new()
		where TRequestData : class, new()
		where TResponse : ResponseJson<TResponseData>, new()
		where TResponseData : ErrorResponseData, new()
	{
		protected readonly Logger Logger = LogManager.GetCurrentClassLogger();

		public virtual TRequest Request { get; set; }
		public TResponse Response { get; set; }

		public virtual bool In866
		{
			// Passed unchanged to RequestHelper as its third argument on every post; subclasses
			// may override it, and this base value is false.
			get { return false; }
		}

		protected KktCommandBase(string name, KktHostInfo connectionInfo) : base(name, connectionInfo)
		{
		}

		public virtual TResponse Execute(TRequestData requestData)
		{
			JObject jRequest = null;
		
			try
			{
				// COMMAND is read from Name at call time, so a subclass that sets Name before
				// calling base.Execute decides the command that is sent.
				var request = new TRequest
				{
					COMMAND = Name,
					DATA = requestData
				};

				return ExecuteInternal(request);
			}
			catch (Exception e)
			{
				Logger.Error(e, $"KktCommand execute error.\r\nREQUEST_JSON:'{jRequest?.ToString() ?? "NULL"}'\r\nCONNECT:'{(m_ConnectionInfo == null ? "NULL" : string.IsNullOrEmpty(m_ConnectionInfo.HttpAddress) ? "EMPTY" : m_ConnectionInfo.HttpAddress)}'");
				return null;
			}			
		}

		public virtual async Task<TResponse> ExecuteAsync(TRequestData requestData)
		{
			JObject jRequest = null;

			try
			{
				var request = new TRequest
				{
					COMMAND = Name,
					DATA = requestData
				};

				return await ExecuteInternalAsync(request);
			}
			catch (Exception e)
			{
				Logger.Error(e, $"KktCommand execute error.\r\nREQUEST_JSON:'{jRequest?.ToString() ?? "NULL"}'\r\nCONNECT:'{(m_ConnectionInfo == null ? "NULL" : string.IsNullOrEmpty(m_ConnectionInfo.HttpAddress) ? "EMPTY" : m_ConnectionInfo.HttpAddress)}'");
				return null;
			}
		}

		protected TResponse ExecuteInternal(TRequest request)
		{
			JObject jRequest = null, jResponse = null;
		
			try
			{
				// Stored before serializing, so Request reflects this call even when a later step
				// throws.
				Request = request;

				jRequest = SerializeRequest(request);
				AppendTimestamp(jRequest);

				var response = RequestHelper.MakePostRequest(jRequest, m_ConnectionInfo, In866);
				// A null result from the post leaves jResponse null, which DeserializeResponse
				// turns into a 'No response' object instead of throwing.
				jResponse = response?.ConvertedResponse;

				Response = DeserializeResponse(jResponse);
				// When the response reports failure, a description looked up from the raw JSON
				// replaces ErrorDescription; a null lookup keeps the deserialized or 'No response'
				// text.
				if (!Response.IsOK)
				{
					Response.ErrorDescription = KktErrorDescriptions.TryGetKktErrorDescription(jResponse) ?? Response.ErrorDescription;
				}

				return Response;
			}
			catch (Exception e)
			{
				// Both JSON bodies go into the message so Execute's log shows the whole exchange;
				// a body not yet produced when the failure happened shows as NULL.
				throw new Exception($"KktCommand execute error.\r\nREQUEST_JSON:'{jRequest?.ToString() ?? "NULL"}'\r\nCONNECT:'{(m_ConnectionInfo == null ? "NULL" : string.IsNullOrEmpty(m_ConnectionInfo.HttpAddress) ? "EMPTY" : m_ConnectionInfo.HttpAddress)}'\r\nRESPONSE_JSON:'{jResponse?.ToString() ?? "NULL"}'", e);
			}
		}

		protected async Task<TResponse> ExecuteInternalAsync(TRequest request)
		{
			JObject jRequest = null, jResponse = null;

			try
			{
				Request = request;

				jRequest = SerializeRequest(request);
				AppendTimestamp(jRequest);

				var response = await RequestHelper.MakePostRequestAsync(jRequest, m_ConnectionInfo, In866);
				jResponse = response?.ConvertedResponse;

				Response = DeserializeResponse(jResponse);
				if (!Response.IsOK)
				{
					Response.ErrorDescription = KktErrorDescriptions.TryGetKktErrorDescription(jResponse) ?? Response.ErrorDescription;
				}

				return Response;
			}
			catch (Exception e)
			{
				throw new Exception($"KktCommand execute error.\r\nREQUEST_JSON:'{jRequest?.ToString() ?? "NULL"}'\r\nCONNECT:'{(m_ConnectionInfo == null ? "NULL" : string.IsNullOrEmpty(m_ConnectionInfo.HttpAddress) ? "EMPTY" : m_ConnectionInfo.HttpAddress)}'\r\nRESPONSE_JSON:'{jResponse?.ToString() ?? "NULL"}'", e);
			}
		}

		private void AppendTimestamp(JObject serializedRequest)
		{
			// Adds TIMESTAMP only when serialization left none. A request type with its own
			// non-null TIMESTAMP, as DocTimeRequest has, keeps its value, while a null one was
			// dropped by SerializeRequest and gets filled here. Any exception is swallowed, so the
			// request still goes out without the field.
			try
			{
				if (serializedRequest != null)
				{
					if (!serializedRequest.ContainsKey("TIMESTAMP"))
					{
						serializedRequest.Add("TIMESTAMP", Global.ToUnixTime(DateTime.Now));
					}
				}
			}
			catch
			{
			}
		}

		public virtual JObject SerializeRequest(TRequest request)
		{
			// NullValueHandling.Ignore applies through the whole object graph, so unset tag
			// properties in DATA and in nested objects are left out of the JSON instead of being
			// sent as null.
			return JObject.FromObject(request, new Newtonsoft.Json.JsonSerializer
			{
				NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore
			});
		}

		public virtual TResponse DeserializeResponse(JObject response)
		{
			// A missing reply becomes a new TResponse carrying this command's Name and 'No
			// response', so ExecuteInternal still has an object to check IsOK on.
			if (response == null)
			{
				var noResponse = new TResponse();
				noResponse.COMMAND = Name;
				noResponse.ErrorDescription = "No response";
				return noResponse;
			}

			return response.ToObject<TResponse>();
		}
	}
}
