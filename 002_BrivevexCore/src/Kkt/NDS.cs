/*
 * Names six rates valued 1 to 6; no member is zero, so default(NDS) is unnamed.
 */
namespace Brivevex.Core.Kkt
{
    public enum NDS
    {
        _20 = 1,
        _10 = 2,
        _20_120 = 3,
        _10_110 = 4,
        _0 = 5,
        No = 6,
    }
}
