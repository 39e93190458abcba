using System;
using System.Net.Http;
using Brivevex.Shared;
using Newtonsoft.Json;

namespace Brivevex.DataBase.Remote
{
    /// <summary>
    /// The update server, at the address of the UpdateServerAddress setting: GET "revision" gives
    /// the last revision as JSON, GET "installer" that revision's installer.
    /// </summary>
    public class MsiRepositoryV0 : IInstallersRepository, IDisposable
    {
        private readonly HttpClient m_Client;

        public MsiRepositoryV0() : this(Wpf.Properties.Settings.Default.UpdateServerAddress)
        {
        }

        public MsiRepositoryV0(string serverAddress)
        {
            m_Client = new HttpClient { BaseAddress = new Uri(serverAddress), Timeout = TimeSpan.FromMinutes(5) };
        }

        public byte[] GetLastInstaller()
        {
            return m_Client.GetByteArrayAsync("installer").GetAwaiter().GetResult();
        }

        public IRevisionInfo GetLastRevisionInfo()
        {
            string json = m_Client.GetStringAsync("revision").GetAwaiter().GetResult();
            return JsonConvert.DeserializeObject<RevisionInfo>(json);
        }

        /// <summary>
        /// True when the server's last revision has a higher version than the current one.
        /// </summary>
        public bool HasNewVersion(IVersionInfo currentVersion)
        {
            var last = GetLastRevisionInfo();
            return Version.TryParse(last?.Version, out var lastVersion)
                && (!Version.TryParse(currentVersion?.Version, out var current) || lastVersion > current);
        }

        public void Dispose()
        {
            m_Client.Dispose();
        }

        public class RevisionInfo : IRevisionInfo
        {
            public string Version { get; set; }
            public DateTime DateTime { get; set; }
            public string CheckSum { get; set; }
            public long FileSizeKb { get; set; }
        }
    }
}
