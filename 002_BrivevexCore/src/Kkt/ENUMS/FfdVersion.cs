namespace Brivevex.Core.Kkt.ENUMS
{
    public enum FfdVersion
    {
        /// <summary>
        /// Zero means the version is not known; the others take the device's numbers (FFD_VERSION,
        /// tag 1209): 1 = 1.0, 2 = 1.05, 3 = 1.1, 4 = 1.2.
        /// </summary>
        UnKnown = 0,
        v_1_0 = 1,
        v_1_05 = 2,
        v_1_1 = 3,
        v_1_2 = 4,
        
    }
}
