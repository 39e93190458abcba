/*
 * Sends CorrectionRequestData under CORRECTION_RECEIPT and reads the reply as
 * FiscalDocResponseData.
 */
namespace Brivevex.Core.Kkt.Commands
{
	public class CorrectionReceiptCommand : KktCommandBase<
		RequestJson<Correction.CorrectionRequestData>,
		Correction.CorrectionRequestData,
		ResponseJson<FiscalDocResponseData>,
		FiscalDocResponseData>
	{
		public CorrectionReceiptCommand(KktHostInfo connectionInfo) : base(KktCommandNames.CORRECTION_RECEIPT, connectionInfo)
		{
		}
	}
}
