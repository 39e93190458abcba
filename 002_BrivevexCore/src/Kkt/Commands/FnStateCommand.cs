/*
 * Reads the fiscal storage state with an empty request. The reply adds serial, stage, shift state,
 * warnings, send queue and last-document fields to the common error fields.
 */
namespace Brivevex.Core.Kkt.Commands
{
    public class FnStateCommand : EmptyStandartRequestCommand<FnStateResponseData>
    {
        public FnStateCommand(KktHostInfo connectionInfo) : base(KktCommandNames.FN_STATE, connectionInfo)
        {
        }
    }

    public class FnStateResponseData : ErrorResponseData
    {
        public string FN_SERIAL { get; set; }
        public string STAGE { get; set; }
        public string SHIFT_STATE { get; set; }
        /// <summary>
        /// Warnings arrive as an array of strings, so a reply may carry several at once.
        /// </summary>
        public string[] WARNING { get; set; }
        public string OFD_SEND_QUEUE { get; set; }

        /// <summary>
        /// Номер последнего документа
        /// </summary>
        public string LAST_DOC_ID { get; set; }

        public string LAST_FD_TIME { get; set; }
    }
}
