/*
 * Menu entry with no icon that opens the application's log folder when clicked.
 */
using System.Windows.Media.Imaging;

using Brivevex.DataBase.IO;
using Brivevex.Wpf.Commands;

namespace Brivevex.Wpf.Types.NavButtons
{
    public class LogFolderNavMenuItem : NavPanelMenuButtonInfo
    {
        public override BitmapImage IconSource => null;

        public override string ButtonText => "Открыть папку Logs";

        /// <summary>
        /// Each read creates a new command.
        /// </summary>
        public override ActionCommand ClickAction => new ActionCommand(() => Static.OpenFolder(App.LogFolder));
    }
}
