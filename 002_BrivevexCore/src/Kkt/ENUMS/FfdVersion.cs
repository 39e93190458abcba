namespace Brivevex.Core.Kkt.ENUMS
{
    public enum FfdVersion
    {
        /// <summary>
        /// Zero means the version is not known; the others take the device's numbers.
        /// </summary>
        UnKnown = 0,
        v_1_0 = 1,
        v_1_05 = 2,
        v_1_1 = 3,
        v_1_2 = 4,
        v_2_0 = 5,
        v_3_0 = 6,
        
    }
}
