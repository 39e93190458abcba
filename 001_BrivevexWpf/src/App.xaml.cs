/*
 * Holds the application-wide static state and helpers: one shared ApplicationContext and log
 * settings loaded at type initialization, logging wrappers that prefix the caller's name, and
 * pop-up, back-button and FN checks that reach the main window's MainWindowViewModel through
 * App.Current. Pop-ups are shown through MainWindow.ShowError and closed by HidePopUp, which then
 * raises PopUpHided. On exit the shared context is disposed.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Brivevex.Wpf;
using Brivevex.Wpf.Controls;
using Brivevex.Wpf.Types.Workflow;
using Brivevex.Wpf.Types;
using System.Collections.Concurrent;
using Brivevex.Wpf.ViewModel;
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.View.Pages;
using NLog;
using Brivevex.DataBase.IO;
using System.Runtime.CompilerServices;

namespace Brivevex.Wpf
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application, IDisposable
    {
        public enum Version
        {
            V0
        }

        private static readonly NLog.Logger Logger = NLog.LogManager.GetLogger("App");
        /// <summary>
        /// Raised by HidePopUp only when a main view model was found, carrying the pop-up context
        /// that was open before it was closed.
        /// </summary>
        public static event Action<IPopUpContext> PopUpHided; 

        public static ApplicationContext Context { get; } = new ApplicationContext();
        public static LogSettingsViewModel LogSettings { get; } = LogSettingsViewModel.Load();

        public static string LogFolder => LogSettings?.LogFolder;

        public static string RegHistoryFolder => RegistrationHistoryManager.FilesDirectory;

        /// <summary>
        /// Prefixes the message with the calling member's name, so a call from Save with "failed"
        /// logs "Caller: 'Save'" and "failed" on two lines; any exception thrown while logging is
        /// swallowed, so logging never fails the caller.
        /// </summary>
        public static void LogException(Exception ex, string message, [CallerMemberName] string callerName = null)
        {
            try
            {
                if (!string.IsNullOrEmpty(callerName))
                {
                    message = $"Caller: '{callerName}'{"\r\n"}{message}";
                }
                Logger.Error(ex, message);
            }
            catch
            {
            }
        }

        public static void LogMessage(string message, [CallerMemberName] string callerName = null)
        {
            try
            {
                if (!string.IsNullOrEmpty(callerName))
                {
                    message = $"Caller: '{callerName}'{"\r\n"}{message}";
                }
                Logger.Info(message);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Passes its own caller name on, so a failed display is logged against the code that asked
        /// for the error rather than this wrapper.
        /// </summary>
        public static void ShowErrorMessage(string text, string title = "Ошибка", string btnText = "OK", [CallerMemberName]string callerMemberName = null)
        {
            ShowPopUp(new StandartErrorInfo { Title = title, Text = text, ButtonText = btnText}, callerMemberName);
        }

        public static void HidePopUp()
        {
            var mainWindowViewModel = (App.Current?.MainWindow.DataContext as MainWindowViewModel);
            if (mainWindowViewModel != null)
            {
                // Read before CloseMessageBox so the event receives the context that was on
                // screen.
                var popUpContext = mainWindowViewModel.ErrorInfo;
                mainWindowViewModel.CloseMessageBox();
                PopUpHided?.Invoke(popUpContext);
            }
        }

        public static void ShowPopUp(IPopUpContext popUpContext, [CallerMemberName]string callerMemberName = null)
        {
            try
            {
                // Any failure here, including a main window of another type, is logged with the
                // context's type and the caller, and no exception reaches the caller.
                if (!(App.Current.MainWindow is MainWindow mainWindow))
                {
                    throw new ArgumentNullException(nameof(mainWindow));
                }
                mainWindow.ShowError(popUpContext);
            }
            catch (Exception e)
            {
                Logger.Error(e, $"Error on PopUp showing{"\r\n"}" +
                                $"popUpContext.Type: '{(popUpContext == null ? "NULL" : popUpContext.GetType().FullName)}'{"\r\n"}" +
                                $"CallerMemberName:'{(Global.GetLogValue(callerMemberName))}'");
            }
        }

        public static void SetPreviosButtonAction(ActionCommand command)
        {
            // Does nothing when there is no main view model or navigation panel.
            var panel = (App.Current.MainWindow.DataContext as MainWindowViewModel)?.NavigationPanelContext;
            if (panel != null)
            {
                panel.PreviosAction = command;
            }
        }

        public static App GetCurrent()
        {
            return App.Current as App;
        }

        /// <summary>
        /// True only when a KKT is selected, its FN status is not ready according to
        /// Global.KktIsReady, it has a last response, and registration history exists for that
        /// response's KKT and FN serial pair.
        /// </summary>
        public static bool IsFnChangedScenario()
        {
            var kkt = App.Context?.SelectedKkt;
            if (kkt == null)
                return false;
            if (Global.KktIsReady(kkt.FnStatus))
                return false;
            
            var response = App.Context?.SelectedKkt?.LastResponse;
            if (response == null)
                return false;

            return RegistrationHistoryManager.HasRegistrationHistory(response.KKT_SERIAL, response.FN_SERIAL);
        }

        /// <inheritdoc />
        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);

            Dispose();
        }

        public void Dispose()
        {
            try
            {
                Context?.Dispose();
            }
            catch (Exception e)
            {
                // Disposal failures are logged, and a failure of the logger itself is swallowed,
                // so shutdown continues.
                try
                {
                    Logger.Error(e, "Application disposing exception");
                }
                catch
                {
                }
            }
        }
    }
}
