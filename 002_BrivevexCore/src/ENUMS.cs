/*
 * Extension methods that turn each register enum value into its numeric text for request fields; a
 * member whose integer value is 3 becomes "3". The FfdVersion overload takes the enum nested in
 * Brivevex.Core.Kkt.ENUMS, which is a different class from this one.
 */
using Brivevex.Core.Kkt;


namespace Brivevex.Core
{
    public static class ENUMS
    {
        public static string ToPostValue(this AGENT agent) => ((int)agent).ToString();
        public static string ToPostValue(this MODE mode) => ((int)mode).ToString();
        public static string ToPostValue(this TAX_TYPE taxType) => ((int)taxType).ToString();
        public static string ToPostValue(this OPERATION_TYPE oType) => ((int)oType).ToString();
        public static string ToPostValue(this NDS nds) => ((int)nds).ToString();
        public static string ToPostValue(this SUBJECT subject) => ((int)subject).ToString();
        public static string ToPostValue(this PAYMENT payment) => ((int)payment).ToString();
        public static string ToPostValue(this REREG_REASON reason) => ((int)reason).ToString();
        public static string ToPostValue(this Kkt.ENUMS.FfdVersion ffdVersion) => ((int)ffdVersion).ToString();
    }
}
