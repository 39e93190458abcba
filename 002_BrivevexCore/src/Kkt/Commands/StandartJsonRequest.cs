/*
 * Thin request and response subclasses that add only a public parameterless constructor, which
 * meets the new() constraints on request and response types.
 */
namespace Brivevex.Core.Kkt.Commands
{
	public class StandartJsonRequest<TData> : RequestJson<TData> where TData : class, new()
	{
		public StandartJsonRequest()
		{
		}
	}

	public class StandartJsonResponse<TData> : ResponseJson<TData> where TData : ErrorResponseData, new()
	{
		public StandartJsonResponse()
		{
		}
	}
}
