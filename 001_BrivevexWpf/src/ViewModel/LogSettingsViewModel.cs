/*
 * Loads and saves the logging options shown in LogSettingsWindow. Load finds a log folder: the
 * user's "LogFolder" setting if that directory exists, otherwise the directory of NLog's "file"
 * target. It then reads LogSettings.json from that folder and copies LogKktRequests into both the
 * view model and Core.Kkt.RequestHelper.LogRequests. Save writes the same file back into
 * LogFolder, creating the folder if needed, sets the static flag and closes the attached window.
 * Errors in either path are logged instead of thrown; Save also shows an error message.
 */
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Properties;
using Brivevex.Wpf.Types.Files;
using Brivevex.Wpf.Windows;
using Newtonsoft.Json;
using NLog;
using NLog.Targets;
using System;
using System.IO;

namespace Brivevex.Wpf.ViewModel
{
    public class LogSettingsViewModel : ViewModelBase
    {
        private string m_LogFolder;
        private bool m_LogKktRequests;

        /// <summary>
        /// Set by whoever opens the window; Save closes it on success.
        /// </summary>
        public LogSettingsWindow Window
        {
            get;
            set;
        }
        public ActionCommand SaveCommand => new ActionCommand(Save);
        private void Save()
        {
            try
            {
                var settingsJson = new LogSettingsJson();
                settingsJson.LogKktRequests = this.LogKktRequests;
                // The static flag is set before the file is written, so it takes effect for this
                // session even if the write fails.
                Core.Kkt.RequestHelper.LogRequests = this.LogKktRequests;
                var json = JsonConvert.SerializeObject(settingsJson);

                string pathForSettingsFile = LogFolder;

                // A null LogFolder makes CreateDirectory throw; the catch below reports that as a
                // failed save.
                if (!Directory.Exists(pathForSettingsFile))
                {
                    Directory.CreateDirectory(pathForSettingsFile);
                }
                File.WriteAllText(Path.Combine(LogFolder, "LogSettings.json"), json);

                var window = Window;
                if (window == null) return;
                // The reference is cleared before Close, so a repeated Save writes the file again
                // but never closes the window twice.
                Window = null;
                window.Close();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"Не удалось сохранить настройки логирования по адресу '{LogFolder}'");
                App.ShowErrorMessage("Не удалось сохранить настройки", "Ошибка");
            }
        }
        public string LogFolder
        {
            get => this.m_LogFolder;
            set
            {
                if (this.m_LogFolder == value) return;
                this.m_LogFolder = value;
                this.OnPropertyChanged(nameof(LogFolder));
            }
        }
        public bool LogKktRequests
        {
            get => this.m_LogKktRequests;
            set
            {
                if (this.m_LogKktRequests == value) return;
                this.m_LogKktRequests = value;
                this.OnPropertyChanged(nameof(LogKktRequests));
            }
        }


        public static LogSettingsViewModel Load()
        {
            var result = new LogSettingsViewModel();
            try
            {
                var path = GetLogFolder();
                // With no folder found, callers get a default instance: LogFolder null,
                // LogKktRequests false, and the static flag left as it was.
                if (string.IsNullOrEmpty(path))
                {
                    return result;
                }
                result.LogFolder = path;
                var fullpath = Path.Combine(path, "LogSettings.json");
                if (File.Exists(fullpath))
                {
                    var text = File.ReadAllText(fullpath);
                    if (string.IsNullOrWhiteSpace(text))
                    {
                        // An empty file counts as an error and is caught below, leaving
                        // LogKktRequests false while LogFolder is already set.
                        throw new ArgumentNullException($"File '{fullpath}' is empty");
                    }

                    var settings = JsonConvert.DeserializeObject<LogSettingsJson>(text);
                    result.LogKktRequests = settings.LogKktRequests;
                    Core.Kkt.RequestHelper.LogRequests = settings.LogKktRequests;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Log settings load exception");
            }
            return result;
        }
        private static ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Falls back step by step: the user setting, then the NLog default if the setting is
        /// empty, missing or cannot be checked. It returns null only if the default lookup also
        /// throws.
        /// </summary>
        private static string GetLogFolder()
        {
            try
            {
                //Пробуем папку, выбранную пользователем
                var path = Settings.Default["LogFolder"] as string;

                if (string.IsNullOrEmpty(path))
                {
                    path = GetDefaultLogFolder();
                }
                else
                {
                    try
                    {
                        if (!Directory.Exists(path))
                        {
                            path = GetDefaultLogFolder();
                        }
                    }
                    catch
                    {
                        path = GetDefaultLogFolder();
                    }
                }
                return path;
            }
            catch
            {
                try
                {
                    return GetDefaultLogFolder();
                }
                catch
                {
                    return null;
                }
            }
        }

        private static string GetDefaultLogFolder()
        {
            //Если не удалось получить - то пробуем логовтскую папку по умолчанию
            //берем папку из настроек NLog
            if (LogManager.Configuration.FindTargetByName("file") is FileTarget target)
            {
                // The FileName layout is rendered with the current time, so a date in the layout
                // resolves to today's path, and only its directory part is returned.
                var info = new LogEventInfo { TimeStamp = DateTime.Now };
                var filename = target.FileName.Render(info);
                if (!string.IsNullOrEmpty(filename))
                {
                    return Path.GetDirectoryName(filename);
                }
            }
            // Reached when there is no "file" target of type FileTarget or its rendered name is
            // empty.
            return null;
        }
    }
}
