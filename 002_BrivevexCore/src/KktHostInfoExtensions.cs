/*
 * CheckKkt reports whether a READ command to the host succeeds. A null host, a null or non-OK
 * response, or any exception gives false.
 */
using Brivevex.Core.Kkt.Commands;
using Newtonsoft.Json;
using System;

namespace Brivevex.Core
{
    public static class KktHostInfoExtensions
    {
        public static bool CheckKkt(this KktHostInfo info)
        {
            if (info == null)
                return false;
            try
            {
                ReadKktCommand readKkt = new ReadKktCommand(info);
                var kktResponse = readKkt.Execute();
                return kktResponse?.IsOK == true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
