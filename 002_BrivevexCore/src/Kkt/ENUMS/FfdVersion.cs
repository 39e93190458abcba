namespace Brivevex.Core.Kkt.ENUMS
{
    public enum FfdVersion
    {
        /// <summary>
        /// Value 1 is unused; v_1_05 starts at 2, and zero means the version is not known.
        /// </summary>
        UnKnown = 0,
        v_1_05 = 2,
        v_1_1 = 3,
        v_1_2 = 4,
        
    }
}
