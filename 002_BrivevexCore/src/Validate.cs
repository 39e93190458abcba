/*
 * Both validators ignore their argument and always return true, so any input passes.
 */
namespace Brivevex.Core
{
    public static class Validate
    {
        public static bool ValidateIp(string rawIp)
        {
            return true;
        }

        public static bool ValidatePort(string rawIp)
        {
            return true;
        }
    }
}
