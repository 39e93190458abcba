/*
 * Receipt building stages from None through mark checking to Done, numbered from zero.
 */
namespace Brivevex.Wpf.Types
{
	public enum ReceiptBuildingStatus
	{
		None,
		CheckingMark,
		BuildingCheck,
		Done
	}
}
