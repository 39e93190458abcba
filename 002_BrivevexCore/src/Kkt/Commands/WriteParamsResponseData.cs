/*
 * Reply data that adds OFD_URL to the common error fields.
 */
namespace Brivevex.Core.Kkt.Commands
{
    public class WriteParamsResponseData : ErrorResponseData
    {
        public string OFD_URL { get; set; }
    }
}
