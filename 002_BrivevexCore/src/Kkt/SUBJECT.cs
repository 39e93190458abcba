/*
 * Numbers subject kinds 1 to 19 explicitly, with no gaps and no zero member.
 */
namespace Brivevex.Core.Kkt
{
    public enum SUBJECT
    {
        /// <summary>
        /// Zero, the default of an unset field, matches no member here.
        /// </summary>
        PRODUCT = 1,
        EXCISE_PRODUCT = 2,
        WORK = 3,
        SERVICE = 4,
        GAMBLING_ENTRY = 5,
        GAMBLING_WIN = 6,
        LOTTERY_ENTRY = 7,
        LOTTERY_WIN = 8,
        GRANTING_RI = 9,
        PAYMENT = 10,
        AGENT_PAYMENT = 11,
        COMPLEX = 12,
        OTHER = 13,
        PROPERTY = 14,
        NON_OPER_INCOME = 15,
        INSURANCE = 16,
        SALES_TAX = 17,
        RESORT_TAX = 18,
        PAWN = 19,
    }
}
