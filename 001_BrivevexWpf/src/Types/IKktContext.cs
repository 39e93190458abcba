/*
 * Contract for objects that hold a KktHostInfo that can be read and set.
 */
using Brivevex.Core;

namespace Brivevex.Wpf.Types
{
	public interface IKktContext
	{
		KktHostInfo KktHost { get; set; }
	}
}
