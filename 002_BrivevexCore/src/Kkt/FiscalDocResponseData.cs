/*
 * Holds a fiscal document reply's FD_ID and FPD on top of ErrorResponseData, and shows both in the
 * debugger.
 */
using Brivevex.Core.Kkt.Commands;
using Newtonsoft.Json;
using System.Diagnostics;

namespace Brivevex.Core.Kkt
{
    [DebuggerDisplay("{DebugDisplay()}")]
    public class FiscalDocResponseData : ErrorResponseData
    {
        public string FD_ID { get; set; }
        public string FPD { get; set; }

        string DebugDisplay()
        {
            return "ID: '" + this.FD_ID + "' | FPD: '" + FPD + "'";
        }
    }
}
