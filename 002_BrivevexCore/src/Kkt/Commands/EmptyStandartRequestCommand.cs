/*
 * Fixes the request to RequestJson<object> and the response to ResponseJson<TResponseData>, so
 * subclasses supply only the data type and name.
 */
namespace Brivevex.Core.Kkt.Commands
{
    public abstract class EmptyStandartRequestCommand<TResponseData> :
		EmptyRequestCommand<RequestJson<object>, ResponseJson<TResponseData>, TResponseData> where TResponseData : ErrorResponseData, new()
	{
		public EmptyStandartRequestCommand(string name, KktHostInfo connectionInfo) : base(name, connectionInfo)
		{

		}
	}
}
