/*
 * Numbers seven payment kinds 1 to 7; an unset field holds 0, which names no member.
 */
namespace Brivevex.Core.Kkt
{
    public enum PAYMENT
    {
        ADVANCED_PAYMENT_100 = 1,
        ADVANCED_PAYMENT = 2,
        IMPREST = 3,
        FULL_SETTLE = 4,
        PARTIAL_SETTLE_AND_CREDIT = 5,
        CREDIT = 6,
        CREDIT_PAYMENT = 7,
    }
}
