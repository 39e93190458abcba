/*
 * Reasons carry explicit values 0 to 21, so reordering members keeps them.
 */
namespace Brivevex.Core.Kkt
{
    public enum REREG_REASON
    {
        /// <summary>
        /// FN, zero, is the default.
        /// </summary>
        FN = 0,
        OFD = 1,
        USER_NAME = 2,
        ADDRESS = 3,
        FROM_AUTONOMUS = 4,
        TO_AUTONOMUS = 5,
        KKT_VERSION = 6,
        SNO = 7,
        MACHINE_NUM = 8,
        TO_AUTO = 9,
        FROM_AUTO = 10,
        TO_BSO = 11,
        FROM_BSO = 12,
        TO_PRINT = 13,
        FROM_PRINT = 14,
        FROM_AGENT = 15,
        TO_AGENT = 16,
        FROM_GAMBLING = 17,
        TO_GAMBLING = 18,
        FROM_LOTTERY = 19,
        TO_LOTTERY = 20,
        FFD_VERSION = 21,
        /// <summary>
        /// OTHERS is 31, leaving 22 to 30 without a name.
        /// </summary>
        OTHERS = 31,
    }
}
