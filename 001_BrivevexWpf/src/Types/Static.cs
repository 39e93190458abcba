/*
 * Provides commands and a height value that views can bind to, used to open a window type modally
 * or to open a folder in the file explorer. Failures are routed through LogAndShow, which logs
 * them and shows a message box.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Types.Workflow;
using Brivevex.Wpf.Windows;
using NLog;

namespace Brivevex.Wpf.Types
{
    public class Static
    {
        private static readonly NLog.ILogger m_Logger = NLog.LogManager.GetLogger(nameof(Static));

        public double MaxContentHeight => System.Windows.SystemParameters.WorkArea.Height;

        /// <summary>
        /// Each read creates a new command instance.
        /// </summary>
        public static RelayCommand<string> OpenFolderCommand => new RelayCommand<string>(OpenFolder);

        public static RelayCommand<Type> OpenWindowCommand => new RelayCommand<Type>(OpenWindow);

        private static void OpenWindow(Type windowType)
        {
            try
            {
                // The type needs a public parameterless constructor and must derive from Window. A
                // null type, a failing constructor or a failed cast all end in the catch block.
                Window targetWindow = (Window)Activator.CreateInstance(windowType);
                targetWindow.ShowDialog();
            }
            catch (Exception exc)
            {
                LogAndShow("Возникло исключение при открытии окна. Переданный тип '" + (windowType?.FullName ?? "NULL")+"'", exc);
            }
        }

        internal static void OpenFolder(string folder)
        {
            try
            {
                // Paths starting with a backslash, such as network shares, go straight to explorer
                // without an existence check. A null folder throws here and is reported by the
                // catch block.
                if (folder.StartsWith("\\"))
                {
                    using var process = new Process();
                    process.StartInfo.FileName = "explorer";
                    process.StartInfo.Arguments = "\"" + folder + "\"";
                    process.StartInfo.CreateNoWindow = false;
                    process.StartInfo.Verb = "open";
                    process.StartInfo.UseShellExecute = false;                    
                    process.Start();
                }
                else
                {
                    if (!Directory.Exists(folder))
                    {
                        MessageBox.Show("Каталог не найден:\r\n'" + folder + "'");
                        return;
                    }
                    Global.OpenExplorer(new DirectoryInfo(folder));
                } 
                
            }
            catch (Exception exc)
            {
                LogAndShow("Возникло исключение при открытии каталога '" + folder + "'", exc);
            }
        }

        internal static void LogAndShow(string message, Exception ex)
        {
            if (ex == null)
            {
                App.LogMessage(message);
            }
            else
            {
                App.LogException(ex, message);
            }
            // When an exception is present, its text follows the message on a new line.
            MessageBox.Show(message + (ex==null ? "" : ": \r\n" + ex.Message));
        }
    }
}
