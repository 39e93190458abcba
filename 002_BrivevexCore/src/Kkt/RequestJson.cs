/*
 * Wraps a command name and its data object in a COMMAND/DATA pair; the static ToDataType lets the
 * data type be inferred from its argument. The debugger shows only the command.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Diagnostics;

namespace Brivevex.Core.Kkt
{
    public static class RequestJson
    {
        public static RequestJson<TData> ToDataType<TData>(string command, TData data) where TData : class, new()
        {
            return new RequestJson<TData>()
            {
                COMMAND = command,
                DATA = data
            };
        }
    }

    [DebuggerDisplay("{DebugerDisplay()}")]
    public class RequestJson<TData> where TData : class, new()
    {
        public string COMMAND { get; set; }
        public TData DATA { get; set; }

        private string DebugerDisplay()
        {
            return $"COMMAND: '{COMMAND}'";
        }
    }    
}
