/*
 * Internal contract for flags that expose a string tag value.
 */
namespace Brivevex.Wpf.Types
{
	internal interface IKktParamFlag
	{
		string KktTagValue { get; }
	}
}
