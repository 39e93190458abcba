/*
 * Resets the fiscal storage by running one ResetFnCommand; nothing here catches its exceptions.
 */
using Brivevex.Core.Kkt.Commands.Service;

namespace Brivevex.Core.Kkt
{
    public static class KktAdmin
    {
        public static void ClearFN(KktHostInfo hostInfo)
        {
            var command = new ResetFnCommand(hostInfo);
            command.Execute();
        }
    }
}
