/*
 * Holds a register's IP and port and builds its HTTP base address from them.
 */
using System.Diagnostics;

namespace Brivevex.Core
{
    [DebuggerDisplay("{DebugDisplay()}")]
    public class KktHostInfo
    {
        public string HttpAddress
        {
            get
            {
                return "http://" + Ip + (Port > 0 ? ":" + Port.ToString() : string.Empty);
            }
        }
        public string Ip { get; set; }
        public int Port { get; set; }

        public KktHostInfo() { }

        public KktHostInfo(string ip, int port)
        {
            Ip = ip;
            Port = port;
        }

        private string DebugDisplay()
        {
            return string.Format("{0}:{1}", Ip, Port);
        }
    }
}
