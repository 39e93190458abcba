/*
 * Exposes two commands; each property getter builds a new command object on every read. The
 * download command sets the shared update context to Downloading, downloads the latest version
 * into the Downloads folder on a background task, then stores the file path and marks it
 * Downloaded. On any failure it logs, restores the earlier state and stores the exception as the
 * last download result.
 */
using Brivevex.Core;
using Brivevex.Core.Common;
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Types;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Brivevex.Wpf
{
    public static class StaticActions
    {
        public static ActionCommand DownloadNewVersionCommand
        {
            get
            {
                return new ActionCommand(
                    action : DownloadNewVersion
                    );
            }
        }
        private async static void DownloadNewVersion()
        {
            // Captured before the state changes so that the catch block can roll back to it.
            UpdateWorkflowState oldState = App.Context.UpdateContext.State;
            try
            {
                App.Context.UpdateContext.State = UpdateWorkflowState.Downloading;

                var downloadedFile = await Task.Run(
                    function: () => { return App.Context.UpdateContext.UpdateManager.DownloadLastVersion(KnownFolders.GetPath(KnownFolders.Downloads, false)); }
                    );
                // A null result is treated as a failure, so it goes through the same rollback in
                // the catch block.
                if (downloadedFile == null) throw new NullReferenceException(nameof(downloadedFile));

                App.Context.UpdateContext.LastDownloadInfo = new DownloadNewVersionResult(downloadedFile.FullName);
                App.Context.UpdateContext.State = UpdateWorkflowState.Downloaded;
            }
            catch(Exception ex)
            {
                App.LogException(ex, $"Возникло исключение при попытке скачивания новой версии приложения", nameof(DownloadNewVersion));
                ApplicationUpdateWorkflowContext context = App.Context.UpdateContext;
                context.State = oldState;
                context.LastDownloadInfo = new DownloadNewVersionResult(ex);
            }
        }


        public static RelayCommand<string> OpenFileCommand
        {
            get
            {
                return new RelayCommand<string>(
                    action: OpenFile
                    );
            }
        }
        private static void OpenFile(string filePathName)
        {
            try
            {
                // A null or empty path ends up in the catch block, so it is only logged and
                // nothing opens.
                if (string.IsNullOrEmpty(filePathName)) throw new ArgumentNullException(nameof(filePathName));

                var fileInfo = new FileInfo(filePathName);
                Types.Global.OpenExplorer(fileInfo);
            }
            catch(Exception ex)
            {
                App.LogException(ex, $"Возникло исключение при выполенении комманды 'OpenFile': '{filePathName.LogValue()}'", nameof(OpenFile));
            }
        }
    }
}
