/*
 * Names six modes with explicit values 0 to 5; ENCODING is the default.
 */
namespace Brivevex.Core.Kkt
{
    public enum MODE
    {
        ENCODING = 0,
        AUTONOMOUS = 1,
        AUTO = 2,
        SERVICE = 3,
        BSO_AVAILABLE = 4,
        INTERNET = 5,
    }
}
