using Brivevex.Core.Kkt;


namespace Brivevex.Core
{
    /// <summary>
    /// Converts each enum to the string of its underlying integer, so request fields carry the
    /// numeric code rather than the member name; renumbering an enum member changes what is posted.
    /// </summary>
    public static class ENUMS
    {
        public static string ToPostValue(this AGENT agent) => ((int)agent).ToString();
        public static string ToPostValue(this MODE agent) => ((int)agent).ToString();
        public static string ToPostValue(this TAX_TYPE agent) => ((int)agent).ToString();
        public static string ToPostValue(this OPERATION_TYPE oType) => ((int)oType).ToString();
        public static string ToPostValue(this NDS oType) => ((int)oType).ToString();
        public static string ToPostValue(this SUBJECT oType) => ((int)oType).ToString();
        public static string ToPostValue(this PAYMENT oType) => ((int)oType).ToString();
        public static string ToPostValue(this REREG_REASON oType) => ((int)oType).ToString();
        public static string ToPostValue(this Kkt.ENUMS.FfdVersion oType) => ((int)oType).ToString();
    }
}
