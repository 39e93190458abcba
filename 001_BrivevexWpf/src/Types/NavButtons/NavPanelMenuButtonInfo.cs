/*
 * Navigation button that also carries a click command.
 */
using Brivevex.Wpf.Commands;

namespace Brivevex.Wpf.Types.NavButtons
{
    public abstract class NavPanelMenuButtonInfo : NavPanelButtonInfo
    {
        public abstract ActionCommand ClickAction { get; }
    }
}
