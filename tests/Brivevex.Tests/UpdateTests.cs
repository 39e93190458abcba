/*
 * Each test gets its own temporary folder, served by an UpdateServerHost on a free port, and
 * MsiRepositoryV0 queries that server's address. The installers the server offers are the
 * Brivevex_<version>.msi files written into the folder. Dispose closes the client, then the
 * server, then deletes the folder.
 */
using System;
using System.IO;
using Brivevex.DataBase.Remote;
using Brivevex.Wpf.Types.Fakes;
using KktDevice;
using UpdateServer;
using Xunit;

namespace Brivevex.Tests
{
    /// <summary>The update check against the update server's stand-in.</summary>
    public class UpdateTests : IDisposable
    {
        private readonly string m_Folder = Directory.CreateTempSubdirectory("Brivevex.Updates.").FullName;
        private readonly UpdateServerHost m_Server;
        private readonly MsiRepositoryV0 m_Repository;

        public UpdateTests()
        {
            m_Server = new UpdateServerHost(m_Folder, "http://127.0.0.1:" + KktDeviceServer.FreePort() + "/");
            m_Server.Start();
            m_Repository = new MsiRepositoryV0(m_Server.Address);
        }

        public void Dispose()
        {
            m_Repository.Dispose();
            m_Server.Dispose();
            Directory.Delete(m_Folder, true);
        }

        [Fact]
        public void NewerInstaller_IsDetectedAndDownloadedWithItsChecksum()
        {
            var installer = new byte[3000];
            new Random(7).NextBytes(installer);
            File.WriteAllBytes(Path.Combine(m_Folder, "Brivevex_2.3.9.msi"), new byte[10]);
            // 2.10.0 must win over 2.3.9, so versions are compared part by part as numbers;
            // compared as text, 2.3.9 would sort after it.
            File.WriteAllBytes(Path.Combine(m_Folder, "Brivevex_2.10.0.msi"), installer);
            var current = new FakeRevisionInfo();

            Assert.True(m_Repository.HasNewVersion(current));
            var revision = m_Repository.GetLastRevisionInfo();
            Assert.Equal("2.10.0", revision.Version);
            // 3000 bytes give 2, not 3: 3000 / 1024 ≈ 2.93, and the size is cut down to whole
            // kilobytes.
            Assert.Equal(2, revision.FileSizeKb);
            var downloaded = m_Repository.GetLastInstaller();
            Assert.Equal(installer, downloaded);
            // The checksum announced in the revision info must equal the MD5 of the bytes actually
            // downloaded.
            Assert.Equal(revision.CheckSum, Core.Global.GetMD5Hash(downloaded));
        }

        [Fact]
        public void SameOrOlderVersion_IsNoNewVersion()
        {
            File.WriteAllBytes(Path.Combine(m_Folder, "Brivevex_2.3.9.msi"), new byte[10]);
            File.WriteAllBytes(Path.Combine(m_Folder, "Brivevex_1.9.msi"), new byte[10]);

            // With the first test, this places FakeRevisionInfo's version at or above 2.3.9 and
            // below 2.10.0.
            Assert.False(m_Repository.HasNewVersion(new FakeRevisionInfo()));
        }
    }
}
