using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using Brivevex.Core;
using KktDevice;
using Xunit;

namespace Brivevex.Tests
{
    public class NetSearchTests
    {
        /// <summary>
        /// Runs only inside the isolated network namespace of the test command (loopback alone, with
        /// 127.0.0.2/8 on it), since the search pings every address of each interface's /24.
        /// </summary>
        [Fact]
        public void ScanNetwork_FindsTheRegisterOnPort80AndNoOtherAddress()
        {
            var foreign = NetworkInterface.GetAllNetworkInterfaces()
                .Where(ni => ni.NetworkInterfaceType != NetworkInterfaceType.Loopback && ni.OperationalStatus != OperationalStatus.Down)
                .Select(ni => ni.Name).ToArray();
            Assert.True(foreign.Length == 0, "Not in an isolated network namespace; interfaces up: " + string.Join(", ", foreign));

            using (var device = new KktDeviceServer("127.0.0.5", 80, "0000000555"))
            {
                device.Start();
                // Every loopback address answers the ping, and each answer's probe waits a second on
                // a pool thread: enough threads keep the scan from queueing them one by one.
                ThreadPool.GetMinThreads(out int workers, out int ports);
                ThreadPool.SetMinThreads(300, ports);

                var found = new KktNetSearcher(80).ScanNetwork("255.255.255.0", CancellationToken.None);

                ThreadPool.SetMinThreads(workers, ports);
                var register = Assert.Single(found);
                Assert.Equal("127.0.0.5", register.HostInfo.Ip);
                Assert.Equal(80, register.HostInfo.Port);
                Assert.Equal("0000000555", register.ReadResponse.KKT_SERIAL);
            }
        }
    }
}
