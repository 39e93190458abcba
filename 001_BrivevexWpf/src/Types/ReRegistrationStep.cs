/*
 * Re-registration wizard steps ordered by value, with UnKnown as zero.
 */
namespace Brivevex.Wpf.Types
{
	public enum ReRegistrationStep
	{
		UnKnown = 0,
		Reason,
		OrgParams,
		KktParams,
		OfdInfo,
		FnInfo,
		DeviceParams,
		ReRegReport
	}
}
