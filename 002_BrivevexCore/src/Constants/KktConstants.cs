/*
 * Shared KKT values: a port number, the UNKNOWN placeholder used by PasswordRequest, and the "OK"
 * result string.
 */
namespace Brivevex.Core.Constants
{
    public static class KktConstants
    {
        public static readonly int KktPort = 80;
        public static readonly string UNKNOWN = "UNKNOWN";
        public static readonly string SuccessfullResult = "OK";
    }
}
