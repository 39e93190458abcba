/*
 * Response envelope whose data holds only the common error fields.
 */
namespace Brivevex.Core.Kkt.Commands
{
	public class EmptyResponse : ResponseJson<ErrorResponseData>
	{
	}
}
