/*
 * Writes the OFD and OISM addresses and the KKT time under the WRITE command. The reply is read as
 * WriteParamsResponseData.
 */
namespace Brivevex.Core.Kkt.Commands
{
    public class WriteParamsCommand : KktCommandBase<
        RequestJson<WriteParamsRequestData>,
        WriteParamsRequestData,
        ResponseJson<WriteParamsResponseData>,
        WriteParamsResponseData>
    {
        public WriteParamsCommand(KktHostInfo connectionInfo) : base(KktCommandNames.WRITE, connectionInfo)
        {
        }
    }

    public class WriteParamsRequestData
    {
        /// <summary>
        /// All three values are plain strings, sent under their property names.
        /// </summary>
        public string OFD_URL { get; set; }
        public string OISM_URL { get; set; }
        public string KKT_TIME { get; set; }
    }
}
