/*
 * The Settings menu button, whose only sub-item opens the log folder.
 */
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;

namespace Brivevex.Wpf.Types.NavButtons
{
    public class SettingsMenuNavButtonInfo : NavPanelMenuItemButtonInfo
    {
        public override BitmapImage IconSource => Images.Settings;

        public override string ButtonText => "Настройки";

        /// <summary>
        /// A new collection is built on each read, so changes made to a returned collection are not
        /// kept.
        /// </summary>
        public override ObservableCollection<NavPanelMenuButtonInfo> SubItems => new ObservableCollection<NavPanelMenuButtonInfo>()
        {
            new LogFolderNavMenuItem(),
        };
    }
}
