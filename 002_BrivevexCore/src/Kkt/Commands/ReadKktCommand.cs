/*
 * Binds the READ name and ReadResponseData to EmptyStandartRequestCommand and keeps In866 false.
 */
namespace Brivevex.Core.Kkt.Commands
{
	public class ReadKktCommand : EmptyStandartRequestCommand<ReadResponseData>
	{
		public override bool In866
		{
			get { return false; }
		}
		public ReadKktCommand(KktHostInfo connectionInfo) : base(KktCommandNames.READ, connectionInfo)
		{
		}
	}
}
