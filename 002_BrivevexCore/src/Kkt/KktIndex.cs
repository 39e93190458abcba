namespace Brivevex.Core.Kkt
{
    public enum KktIndex
    {
        /// <summary>
        /// UnKnown is zero and the default; the other members take 1 to 7 from their order.
        /// </summary>
        UnKnown = 0,
        Universal,
        Automatic,
        Bso,
        Internet,
        DemoMode,
        AgentMode,
        FA
    }
}
