/*
 * Holds a fixed string value for tag 1060, exposed as _1060.
 */
namespace Brivevex.Core.Constants
{
    public static class Tags
    {
        public static readonly string _1060 = "nalog.gov.ru";
    }
}
