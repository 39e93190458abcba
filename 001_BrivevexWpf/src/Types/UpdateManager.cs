/*
 * Checks an installer repository for newer versions and downloads the latest installer. The
 * constructor starts a timer that checks every ten minutes and also runs one check immediately on
 * a thread-pool task. A newer version is announced through NewVersionDetected, which is raised on
 * a background thread. DownloadLastVersion fetches or reuses the installer, verifies its MD5
 * against the repository checksum and writes it to disk.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Timers;
using Brivevex.Core;
using Brivevex.DataBase;
using Brivevex.DataBase.IO;
using Brivevex.Shared;
using NLog;
using Timer = System.Timers.Timer;

namespace Brivevex.Wpf.Types
{    
    public class UpdateManager : IDisposable
    {
        private static NLog.Logger Logger = NLog.LogManager.GetLogger(nameof(UpdateManager));
        /// <summary>
        /// In milliseconds: 10 * 60 * 1000 = 600000, which is ten minutes.
        /// </summary>
        private const double DefaultTimerInterval = 10 * 60 * 1000;

        public IVersionInfo CurrentVersion { get; private set; }
        public IInstallersRepository Repository { get; private set; }
        private readonly Timer m_CheckingTimer;

        public event Action<IVersionInfo> NewVersionDetected;

        public UpdateManager(IInstallersRepository installersRepository)
        {
            if (installersRepository == null) throw new ArgumentNullException(nameof(installersRepository));
            this.Repository = installersRepository;
            // May be null; each check retries reading it before giving up.
            this.CurrentVersion = GetCurrentApplicationVersion();
            this.m_CheckingTimer = new Timer(DefaultTimerInterval);
            this.m_CheckingTimer.Elapsed += M_CheckingTimer_Elapsed;
            this.m_CheckingTimer.Start();
            Task.Run(() => M_CheckingTimer_Elapsed(null,null));
        }

        
        public static IVersionInfo GetCurrentApplicationVersion()
        {
            try
            {
                // Built from the executing assembly's location. Any failure is logged and yields
                // null, which the timer check treats as an unknown version.
                return new FileVersionInfo(Assembly.GetExecutingAssembly().Location);
            }catch(Exception exe)
            {
                App.LogException(exe, "Не удалось получить информацию о текущей версии приложения");
                return null;
            }
            
        }        

        private void M_CheckingTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (this.CurrentVersion == null) this.CurrentVersion = GetCurrentApplicationVersion();
                if (this.CurrentVersion == null)
                {
                    Logger.Warn("Плановая проверка версии приложения пропущена. Причина: не удалось получить текущую версию приожения.");
                    return;
                }

                var updateState = App.Context.UpdateContext.State;
                // No check is made while an update is downloading or already downloaded, so the
                // event is not raised again in the middle of an update.
                if (updateState == UpdateWorkflowState.Downloading
                    || updateState == UpdateWorkflowState.Downloaded)
                {
                    return;
                }

                // Each check can raise the event again for the same new version, since nothing
                // records what was already announced.
                if (this.Repository.HasNewVersion(CurrentVersion))
                {
                    var repoVersion = this.Repository.GetLastRevisionInfo();
                    this.NewVersionDetected?.Invoke(repoVersion);
                }
            }
            catch (Exception exc)
            {
                // Exceptions are logged and the check simply ends until the next tick.
                Logger.Error(exc, "Возникло исключение при плановой проверке версии приложения");
            }
        }

        public FileInfo DownloadLastVersion(string downloadPath)
        {
            try
            {
                var lastRevisionInfo = this.Repository.GetLastRevisionInfo();
                if (lastRevisionInfo == null) throw new NullReferenceException(nameof(lastRevisionInfo));

                string md5Version = lastRevisionInfo?.Version?.Replace(".", "");
                // Example: version 1.2.3 gives the base name Brivevex_123, and with no version the
                // name is just Brivevex. GetUniqueFileName then builds the .msi path inside
                // downloadPath.
                string defaultName = "Brivevex" + (string.IsNullOrEmpty(md5Version)? "" : "_" + md5Version);
                string filename = Brivevex.DataBase.IO.Directory.GetUniqueFileName(downloadPath, defaultName, ".msi");

                bool fileExists = File.Exists(filename);
                // A file already at that path is reused if its hash matches. Otherwise, or when no
                // file exists, the installer is taken from the repository.
                byte[] installerBytes = fileExists ? File.ReadAllBytes(filename) : this.Repository.GetLastInstaller();                
                string actualMD5 = Brivevex.Core.Global.GetMD5Hash(installerBytes);

                // Проверка соответствия хэша
                bool isValid = IsCheckSumMatch(lastRevisionInfo.CheckSum, actualMD5);
                if (!isValid)
                {
                    // Only a reused local file gets a second chance: a fresh download is hashed
                    // and compared once more, and a second mismatch throws.
                    if (fileExists)
                    {
                        installerBytes = this.Repository.GetLastInstaller();
                        actualMD5 = Brivevex.Core.Global.GetMD5Hash(installerBytes);
                        isValid = IsCheckSumMatch(lastRevisionInfo.CheckSum, actualMD5);
                    }
                    if (!isValid)
                    {
                        throw new CryptographicUnexpectedOperationException("Hash comparison error. Server hash: '" + lastRevisionInfo.CheckSum + "' client hash: '" + actualMD5 + "'");
                    }
                }
                // The verified bytes overwrite the file even when they were read from it.
                File.WriteAllBytes(filename, installerBytes);

                return new FileInfo(filename);
            }
            catch (Exception ex)
            {
                App.LogException(ex, "Возникло исключение при загрузке последней версии");
                // Any failure, including a hash mismatch, is logged and returns null instead of a
                // file.
                return null;
            }
        }

        private static bool IsCheckSumMatch(string expected, string actual)
        {
            // An empty checksum on either side never matches, and case and surrounding whitespace
            // are ignored in the comparison.
            if (string.IsNullOrEmpty(expected) || string.IsNullOrEmpty(actual)) return false;
            return string.Equals(expected.Trim(), actual.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        public void Dispose()
        {
            try
            {
                if (this.m_CheckingTimer != null)
                {
                    this.m_CheckingTimer.Stop();
                    this.m_CheckingTimer.Dispose();
                }

                if (this.Repository != null)
                {
                    (this.Repository as IDisposable)?.Dispose();
                }

            }
            catch { }
        }
    }    
}
