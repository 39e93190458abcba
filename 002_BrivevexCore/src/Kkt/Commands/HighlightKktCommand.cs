namespace Brivevex.Core.Kkt.Commands
{
	public class HighlightKktCommand : EmptyStandartRequestCommand<ReadResponseData>
	{
		/// <summary>
		/// A true flag sends START_BLINK and false sends STOP_BLINK; both go as empty requests.
		/// </summary>
		public HighlightKktCommand(bool highlight, KktHostInfo connectionInfo) : base(highlight ? KktCommandNames.START_BLINK : KktCommandNames.STOP_BLINK, connectionInfo)
		{
		}
	}
}
