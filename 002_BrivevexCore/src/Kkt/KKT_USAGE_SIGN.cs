/*
 * Lists usage signs with explicit values; 3, 4 and 7 have no member.
 */
namespace Brivevex.Core.Kkt
{
    public enum KKT_USAGE_SIGN
    {
        PRINTER_USAGE = 1,
        BSO = 2,
        PAY_AGENT = 5,
        AKTSIZ = 6,
        MARKED_ONLY = 8,
        SERVICE_ONLY = 9,
        AZART = 10,
        LOTERY = 11,
        LOMBARD = 12,
        INSURANCE = 13,
    }
}
