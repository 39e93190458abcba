/*
 * Contract for objects that expose the read-only KktRegNumber string.
 */
namespace Brivevex.Wpf.Types
{
	public interface IKktRnmHolder
	{
		string KktRegNumber { get; }
	}
}
