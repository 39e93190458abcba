/*
 * Update states numbered 0 to 4, from UnKnown through Downloaded.
 */
namespace Brivevex.Wpf.Types
{
	public enum UpdateWorkflowState
	{
		UnKnown = 0,
		Actual = 1,
		HasNew = 2,
		Downloading = 3,
		Downloaded = 4
	}
}
