/*
 * Four receipt check states, numbered 0 to 3, from UnKnown to Failed.
 */
namespace Brivevex.Wpf.Types.Enums
{
	public enum ReceiptCheckMCStatus
	{
		UnKnown = 0,
		Checking = 1,
		Success = 2,
		Failed = 3,
	}
}
