/*
 * Menu button whose behaviour lies in its sub-items rather than in a click command.
 */
using System.Collections.ObjectModel;

namespace Brivevex.Wpf.Types.NavButtons
{
    public abstract class NavPanelMenuItemButtonInfo : NavPanelMenuButtonInfo
    {
        public abstract ObservableCollection<NavPanelMenuButtonInfo> SubItems { get; }

        public override Commands.ActionCommand ClickAction => null;
    }
}
