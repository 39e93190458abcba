/*
 * ScanNetwork drives a scan. GetNetworkInterfaces lists IPv4 addresses, PingAll walks each
 * address's last octet, and Ping sends a blocking echo; on a reply it starts a CheckHost task that
 * posts READ and adds matches to the shared m_hostList bag. m_requestCount and m_pingList tie
 * those tasks back to ScanNetwork, which waits for them before returning a snapshot. GetKktData
 * and GetLocalKktAddresses query one address through ReadKktCommand instead. Repeated ScanNetwork
 * calls on one instance share all these fields.
 */
using Brivevex.Core.Kkt;
using Brivevex.Core.Kkt.Commands;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Brivevex.Core
{
    /// <summary>
    /// Finds registers by pinging every host in each local /24 and then POSTing a READ command to
    /// the register port (KktPort) of hosts that answered. One instance holds state for one scan.
    /// </summary>
    public class KktNetSearcher
    {
        public int KktPort { get; private set; }
        /// <summary>
        /// A ConcurrentBag because several CheckHost tasks may add at once. It is never cleared, so
        /// a second ScanNetwork on the same instance also returns earlier hosts.
        /// </summary>
        private ConcurrentBag<DeviceCheckResult> m_hostList = new ConcurrentBag<DeviceCheckResult>();
        /// <summary>
        /// Only appended on the thread running ScanNetwork, before Task.WhenAll reads it, so a
        /// plain List is used.
        /// </summary>
        private List<Task> m_pingList = new List<Task>();
        private NLog.ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Counts probes started but not finished, updated with Interlocked because probe tasks run
        /// on pool threads.
        /// </summary>
        private long m_requestCount = 0;
        /// <summary>
        /// Set once PingAll finishes its first interface and never reset.
        /// </summary>
        private bool m_AllrequestsStarted = false;
        /// <summary>
        /// Stored per call so PingAll, Ping and the CheckHost tasks see the current scan's
        /// cancellation.
        /// </summary>
        private CancellationToken m_CancellationToken;
        public KktNetSearcher(int kktPort)
        {
            this.KktPort = kktPort;
        }

        /// <summary>
        /// Returns an empty array when no interfaces exist, when cancellation was requested by the
        /// end, or on any exception, which is logged with the port. Otherwise it returns the hosts
        /// that answered READ with OK.
        /// </summary>
        public DeviceCheckResult[] ScanNetwork(string mask, CancellationToken cancellationToken)
        {
            try
            {
                m_CancellationToken = cancellationToken;
                var interfaces = GetNetworkInterfaces();
                if (interfaces.Length == 0)
                    return new DeviceCheckResult[0];
                foreach (var i in interfaces)
                {
                    // Loopback is skipped only when its address is exactly 127.0.0.1.
                    if (i.IP == "127.0.0.1")
                        continue;
                    PingAll(i);
                }

                // Waits for every HTTP probe task; tasks are only added from this thread during
                // PingAll, so the list is complete by now.
                Task.WhenAll(m_pingList).Wait();
                // Loops only while probes are still counted after all pings were issued, and exits
                // once the count is zero or cancellation is requested.
                while (m_requestCount > 0 && m_AllrequestsStarted)
                {
                    if (m_CancellationToken.IsCancellationRequested)
                        break;
                    Task.Delay(1000);
                }
                // Cancellation discards any hosts already found.
                if (m_CancellationToken.IsCancellationRequested)
                    return new DeviceCheckResult[0];
                return m_hostList.ToArray();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{nameof(ScanNetwork)} exception. Port: '{this.KktPort}'");
                return new DeviceCheckResult[0];
            }
        }

        private void PingAll(NetworkInterfaceInfo info)
        {
            var arrIp = info.IP.Split('.');
            // Varies only the last octet, from .2 to .255, whatever the interface's Mask, so
            // a.b.c.x yields 254 hosts. Send calls are sequential, so at a 100 ms timeout one
            // silent subnet takes about 25 seconds.
            for (int i = 2; i <= 255; i++)
            {
                // Stops issuing new pings; probes already started keep running.
                if (m_CancellationToken.IsCancellationRequested)
                    break;
                string host = arrIp[0] + '.' + arrIp[1] + '.' + arrIp[2] + '.' + i.ToString();
                Ping(host, 1, 100);
            }
            m_AllrequestsStarted = true;
        }

        /// <summary>
        /// Each successful echo in each attempt starts its own probe, so with more than one attempt
        /// a host may be probed, and recorded, more than once. Failed pings and exceptions are
        /// ignored.
        /// </summary>
        public void Ping(string host, int attempts, int timeout)
        {
            for (int i = 0; i < attempts; i++)
            {
                try
                {
                    using var ping = new Ping();
                    var status = ping.Send(host, timeout);
                    if (status.Status == IPStatus.Success)
                    {
                        // Counted before the task starts so ScanNetwork cannot see zero while this
                        // probe is pending.
                        Interlocked.Increment(ref m_requestCount);
                        var task = new Task(() =>
                        {
                            CheckHost(host);
                            Interlocked.Decrement(ref m_requestCount);
                        });
                        m_pingList.Add(task);
                        task.Start();
                    }
                }
                catch
                {
                    // не обрабатываем
                }
            }
        }

        /// <summary>
        /// Sends a READ command to the register port and records the host only if the reply
        /// contains an OK result. Network errors and non-register replies are swallowed.
        /// </summary>
        private void CheckHost(string ip)
        {
            try
            {
                // Checks cancellation, waits one second, then checks again before connecting.
                if (m_CancellationToken.IsCancellationRequested)
                    return;
                Task.Delay(1000).Wait();
                if (m_CancellationToken.IsCancellationRequested)
                    return;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://" + ip + ":" + KktPort);
                request.Method = "POST";
                request.ContentType = "application/json; charset=utf-8";
                using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                {
                    streamWriter.Write("{\"COMMAND\":\"READ\",\"DATA\":{}}");
                }
                using var response = (HttpWebResponse)request.GetResponse();
                Stream responseStream = response.GetResponseStream();
                var responseString = RequestHelper.ConvertTo_CP866(responseStream);
                // A plain text test: only the exact "RESULT":"OK" with no spaces around the colon
                // counts. Any other reply, including one from a non-register server, is dropped.
                if (responseString.Contains("\"RESULT\":\"OK\""))
                {
                    DeviceCheckResult checkResult = new DeviceCheckResult();
                    checkResult.HostInfo = new KktHostInfo(ip, KktPort);
                    var respJson = JsonConvert.DeserializeObject<ResponseJson<ReadResponseData>>(responseString);
                    // DATA may be null when the JSON lacks it; the host is still recorded.
                    checkResult.ReadResponse = respJson?.DATA;
                    this.m_hostList.Add(checkResult);
                }
            }
            catch (Exception ex)
            {
                // Error replies have their body read and discarded, and a null Response is
                // swallowed by the inner catch, so no exception leaves CheckHost.
                if (ex is WebException webEx)
                {
                    try
                    {
                        using (Stream stream = webEx.Response.GetResponseStream())
                        {
                            new StreamReader(stream, Encoding.UTF8).ReadToEnd();
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Runs the same probe as CheckHost, but async void, with the host taken from the ping's
        /// UserState; it decrements m_requestCount itself.
        /// </summary>
        private async void PingCompleted(object sender, PingCompletedEventArgs e)
        {
            string ip = (string)e.UserState;

            try
            {
                await Task.Delay(1000);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://" + ip + ":" + KktPort);
                request.Method = "POST";
                request.ContentType = "application/json; charset=utf-8";
                using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                {
                    streamWriter.Write("{\"COMMAND\":\"READ\",\"DATA\":{}}");
                }
                using var response = request.GetResponse();
                Stream responseStream = response.GetResponseStream();
                var responseString = RequestHelper.ConvertTo_CP866(responseStream);
                if (responseString.Contains("\"RESULT\":\"OK\""))
                {
                    DeviceCheckResult checkResult = new DeviceCheckResult();
                    checkResult.HostInfo = new KktHostInfo(ip, KktPort);
                    // Quotes are escaped before parsing here, unlike in CheckHost.
                    var json = RequestHelper.EscapeQuotes(responseString);
                    var respJson = JsonConvert.DeserializeObject<ResponseJson<ReadResponseData>>(json);
                    checkResult.ReadResponse = respJson?.DATA;
                    this.m_hostList.Add(checkResult);
                }
            }
            catch (Exception)
            {
                //   Ничё страшного, если не прошли по IP, 
                //      что-то может пойти не по сценарию)     
                //      например нормальные таймауты или вернулась инфа не от нашего сервера )
            }
            // Sits after the catch, so the counter drops whether or not the probe succeeded.
            Interlocked.Decrement(ref m_requestCount);
        }


        /// <summary>
        /// Returns DATA only when the response reports IsOK, otherwise null. An exception also
        /// gives null and is logged with the address, or NULL when connectionInfo is null.
        /// </summary>
        public ReadResponseData GetKktData(KktHostInfo connectionInfo)
        {
            try
            {
                ReadKktCommand readKkt = new ReadKktCommand(connectionInfo);
                var kktResponse = readKkt.Execute();
                return kktResponse?.IsOK == true ? kktResponse.DATA : null;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "GetKktData exception. Connection: '" + (connectionInfo == null ? "NULL" : (string.IsNullOrEmpty(connectionInfo.HttpAddress) ? "EMPTY" : connectionInfo.HttpAddress)) + "'");
                return null;
            }
        }

        private class NetworkInterfaceInfo
        {
            public string IP { get; set; }
            public string Mask { get; set; }
        }

        private static NetworkInterfaceInfo[] GetNetworkInterfaces()
        {
            var res = new List<NetworkInterfaceInfo>();
            // Only interfaces that are Up contribute, and from each only IPv4 unicast addresses,
            // one entry per address with its mask text.
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.OperationalStatus == OperationalStatus.Up)
                {
                    var ipProps = ni.GetIPProperties();
                    foreach (UnicastIPAddressInformation ip in ipProps.UnicastAddresses)
                    {
                        if (ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        {
                            res.Add(new NetworkInterfaceInfo() { IP = ip.Address.ToString(), Mask = ip.IPv4Mask.ToString() });
                        }
                    }
                }
            }
            return res.ToArray();
        }

        private string[] GetLocalIp()
        {
            // Blocks for two seconds and returns no addresses.
            Task.Delay(2000).Wait();
            return new string[0];
        }
           
        /// <summary>
        /// Checks every IPv4 address of the local host name at Constants.KktConstants.KktPort
        /// rather than this instance's KktPort. One KktHostInfo is reused, with Ip overwritten on
        /// each pass.
        /// </summary>
        private string[] GetLocalKktAddresses()
        {
            List<String> ipList = new List<String>();
            IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
            KktHostInfo kktInfo = new KktHostInfo();
            foreach (IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    string lastValidIpAddr = ip.ToString();
                    kktInfo.Ip = lastValidIpAddr;
                    kktInfo.Port = Constants.KktConstants.KktPort;

                    if (kktInfo.CheckKkt())
                    {
                        ipList.Add(lastValidIpAddr);
                    }
                }
            }
            
            return ipList.ToArray();
        }

        /// <summary>
        /// One found register: its address and the parsed READ data, which may be null.
        /// </summary>
        public class DeviceCheckResult
        {
            public KktHostInfo HostInfo { get; set; }
            public ReadResponseData ReadResponse { get; set; }
        }
    }
}
