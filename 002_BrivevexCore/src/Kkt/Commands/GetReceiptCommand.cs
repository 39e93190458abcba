/*
 * Requests one fiscal document, identified by FD_ID, under the DOC_DATA command name and reads it
 * back as GetReceiptResponseData.
 */
namespace Brivevex.Core.Kkt.Commands
{
    public class GetReceiptCommand : KktCommandBase<
	    RequestJson<GetReceiptRequestData>, 
	    GetReceiptRequestData,
	    ResponseJson<GetReceiptResponseData>,
	    GetReceiptResponseData>
    {
        public GetReceiptCommand(KktHostInfo connectionInfo) : base(KktCommandNames.DOC_DATA, connectionInfo)
        {
        }
	}

    public class GetReceiptRequestData
    {
        public string FD_ID { get; set; }
    }
}
