/*
 * Implements IInstallersRepository over an installer file in a local build output folder.
 * GetLastInstaller returns the file's bytes, GetLastRevisionInfo builds a
 * FakeReleaseMsiRevisionInfo from MsiVersionInfo plus an MD5 checksum and a size in kilobytes, and
 * HasNewVersion compares version strings. Each method resolves the path through GetFilePathName on
 * every call, and on any exception it logs through App.LogException and returns a neutral result:
 * an empty array, null or false.
 */
using Brivevex.Core;
using Brivevex.DataBase;
using Brivevex.Shared;
using System;
using System.IO;

namespace Brivevex.Wpf.Types.Fakes
{
    public class FakeLocalRepository : IInstallersRepository
    {
        /// <summary>
        /// The path is relative, so FileInfo resolves it against the process's current directory
        /// each time; a different working directory points at a different folder.
        /// </summary>
        private static readonly string InstallerReleaseFolder = @"..\..\..\Brivevex.WixSetup\bin\Release";

        public byte[] GetLastInstaller()
        {
            try
            {
                var lastInstaller = GetFilePathName();

                // A missing file throws FileNotFoundException, which is caught below, so the
                // caller gets an empty array rather than an exception.
                return File.ReadAllBytes(GetFilePathName());
            }
            catch (Exception ex)
            {
                App.LogException(ex,
                    $"Исключение при отдаче MSI'ника.\r\nПапка: '{InstallerReleaseFolder}'",
                     "GetLastInstaller"
                    );
                return new byte[0];
            }
        }

        public IRevisionInfo GetLastRevisionInfo()
        {
            try
            {
                var lastInstaller = GetFilePathName();

                // MsiVersionInfo supplies the DateTime and Version copied into the result.
                var msiInfo = new MsiVersionInfo(lastInstaller);

                var bytes = File.ReadAllBytes(lastInstaller);
                // FileSizeKb uses integer division, so 1,536,000 bytes give 1500 and anything
                // under 1024 bytes gives 0; CheckSum is Global.GetMD5Hash over the same bytes that
                // were read.
                IRevisionInfo revisionInfo = new FakeReleaseMsiRevisionInfo() { DateTime = msiInfo.DateTime, Version = msiInfo.Version, CheckSum = Brivevex.Core.Global.GetMD5Hash(bytes), FileSizeKb = bytes.Length / 1024 };

                return revisionInfo;
            }
            catch (Exception ex)
            {
                App.LogException(
                    ex,
                    $"Исключение при GetLastRevisionInfo.\r\nПапка: '{InstallerReleaseFolder}'",
                    "GetLastRevisionInfo"
                    );
                return null;
            }
        }

        public bool HasNewVersion(IVersionInfo currentVersion)
        {
            try
            {
                bool result = false;
                var msiInfo = new MsiVersionInfo(GetFilePathName());

                // An empty or null installer version leaves the result false.
                if (!string.IsNullOrEmpty(msiInfo.Version))
                {
                    // Any difference counts as new, an older installer included, and the
                    // comparison is exact text, so "1.0" and "1.0.0" also differ.
                    result = currentVersion.Version != msiInfo.Version;
                }

                return result;
            }
            catch (Exception ex)
            {
                App.LogException(
                    ex,
                    $"Исключение при HasNewVersion.\r\nПапка: '{InstallerReleaseFolder}'",
                    "HasNewVersion"
                    );
                return false;
            }
        }

        private string GetFilePathName()
        {
            // Joins the folder with the fixed installer file name; FullName gives the absolute
            // path without checking that the file exists.
            var fileInfo = new FileInfo(Path.Combine(InstallerReleaseFolder, "Brivevex.msi"));
            return fileInfo.FullName;
        }

        /// <summary>
        /// Plain settable holder for the values GetLastRevisionInfo gathers.
        /// </summary>
        public class FakeReleaseMsiRevisionInfo : IRevisionInfo, IVersionInfo
        {
            public long FileSizeKb { get; set; }

            public string CheckSum { get; set; }

            public string Version { get; set; }

            public DateTime DateTime { get; set; }


        }
    }
}
