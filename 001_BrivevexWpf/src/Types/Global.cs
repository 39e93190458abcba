/*
 * Extension helpers used across the WPF types: whether a KKT is ready given its FN state, wrapping
 * input data as a string tag container, checking cashiers for emptiness, formatting strings for
 * logs, and opening folders or files through the Windows shell. None of them keep state.
 */
using Brivevex.Core.Kkt;
using System.Diagnostics;
using System.IO;
using System.Windows;
using Brivevex.Wpf.ViewModel;

namespace Brivevex.Wpf.Types
{
    public static class Global
    {
        /// <summary>
        /// Готова к работе в сс фн
        /// </summary>
        public static bool KktIsReady(this KktFnState  fnState)
        {
            // Only NotFound and FnNotRegistred mean not ready; every other state counts as ready.
            switch (fnState)
            {
                case KktFnState.NotFound:
                case KktFnState.FnNotRegistred:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Вернуть как контейнер строкового тега
        /// </summary>
        public static TagStringPropertyContainer AsStringTagContainer(this InputParamData input, int tagNumber)
        {
            // Passes the reflected Data property of the input's runtime type together with the
            // input itself, so the container can reach input.Data under the given tag number.
            return new TagStringPropertyContainer(tagNumber, input.GetType().GetProperty(nameof(input.Data)), input);
        }

        /// <summary>
        /// Является ли пустым кассир
        /// </summary>
        public static bool IsNullOrEmpty(this CashierInfo cashier)
        {
            // Null counts as empty, so callers need no separate null check.
            if (cashier == null)
                return true;

            return cashier.IsEmpty();
        }

        /// <summary>
        /// Получить строку для записи в лог
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string GetLogValue(this string str)
        {
            // Separates null from empty in logs: null gives NULL, "" gives EMPTY, and any other
            // text is returned unchanged.
            if (str == null)
                return "NULL";
            else if (string.IsNullOrEmpty(str))
                return "EMPTY";
            else
                return str;
        }

        /// <summary>
        /// Открыть каталог в проводнике windows
        /// </summary>
        /// <param name="dir"></param>
        public static void OpenExplorer(this DirectoryInfo dir)
        {
            // A missing folder is reported in a message box instead of throwing.
            if (!dir.Exists)
            {
                MessageBox.Show($"Каталог {dir.FullName} не найден.");
                return;
            }
            // With UseShellExecute set, the shell opens the path with its default handler.
            // Disposing the Process releases only the local object, not the window that was
            // opened.
            using (Process p = new Process())
            {
                p.StartInfo.FileName = dir.FullName;
                p.StartInfo.UseShellExecute = true;
                p.Start();
            }
        }

        /// <summary>
        /// Открыть в проводнике windows
        /// </summary>
        public static void OpenExplorer(this FileInfo fInfo)
        {
            if (!fInfo.Exists)
            {
                MessageBox.Show($"Файл {fInfo.FullName} не найден.");
                return;
            }
            using (Process p = new Process())
            {
                p.StartInfo.FileName = fInfo.FullName;
                p.StartInfo.UseShellExecute = true;
                p.Start();
            }
        }
    }
}
