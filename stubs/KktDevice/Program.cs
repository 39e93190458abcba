// Console start of the register's stand-in (see KktDeviceServer): KktDevice [ip] [port].
using System;
using System.Threading;

namespace KktDevice
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string ip = args.Length > 0 ? args[0] : "127.0.0.1";
            int port = args.Length > 1 ? int.Parse(args[1]) : KktDeviceServer.FreePort();
            using (var server = new KktDeviceServer(ip, port))
            {
                server.Start();
                Console.WriteLine("KKT stand-in listening on http://" + ip + ":" + port + "/");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
