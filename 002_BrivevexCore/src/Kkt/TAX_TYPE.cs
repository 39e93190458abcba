/*
 * Numbers six tax types 0 to 5; COMMON, zero, is the default.
 */
namespace Brivevex.Core.Kkt
{
    public enum TAX_TYPE
    {
        COMMON = 0,
        SIMPLIFIED_INCOME = 1,
        SIMPLIFIED_INCOME_OUTGO = 2,
        UTII = 3,
        SINGLE_AGRI_TAX = 4,
        PATENT = 5,
    }
}
