/*
 * Shift states, each carrying a display name through the WpfDisplayName attribute.
 */
using System.ComponentModel.DataAnnotations;


namespace Brivevex.Wpf.Types
{
	public enum ShiftStatus
	{	
		[WpfDisplayName("Не известено")]
		UnKnown,

		[WpfDisplayName("Открыта")]
		Open,

		[WpfDisplayName("Закрыта")]
		Closed,
	}
}
