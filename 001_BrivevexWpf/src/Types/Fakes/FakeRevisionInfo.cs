/*
 * Fixed revision info and an installers repository that returns no installer bytes but reports a
 * new version for any input after a three-second pause.
 */
using Brivevex.Shared;
using System;

namespace Brivevex.Wpf.Types.Fakes
{
    public class FakeRevisionInfo : IRevisionInfo, IVersionInfo
    {
        public long FileSizeKb => 5000;

        /// <summary>
        /// A new Guid on each read, so two reads of CheckSum differ.
        /// </summary>
        public string CheckSum => Guid.NewGuid().ToString();

        public string Version => "2.3.9";
        public DateTime DateTime => DateTime.Now;
    }

    public class FakeInstallersRepositoryEmpty : DataBase.IInstallersRepository
    {
        public byte[] GetLastInstaller() => new byte[0];

        public IRevisionInfo GetLastRevisionInfo() => new FakeRevisionInfo();

        public bool HasNewVersion(IVersionInfo currentVersion)
        {
            // Blocks the calling thread for three seconds before answering true for any version.
            System.Threading.Thread.Sleep(3000);
            return true;
        }
    }
}
