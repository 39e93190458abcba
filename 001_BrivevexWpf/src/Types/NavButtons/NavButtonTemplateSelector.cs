/*
 * Chooses the template for navigation panel items, giving menu buttons a separate template from
 * plain buttons.
 */
using System.Windows;
using System.Windows.Controls;

namespace Brivevex.Wpf.Types.NavButtons
{
    public class NavButtonTemplateSelector : DataTemplateSelector
    {
        public DataTemplate NavButton { get; set; }
        public DataTemplate NavMenuButton { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Menu buttons use NavMenuButton when it is set and otherwise NavButton, which may be
            // null; the base selector is not consulted for them.
            if(item is NavPanelMenuButtonInfo)
            {
                if (NavMenuButton != null)
                    return NavMenuButton;
                return NavButton;
            }

            if (NavButton != null)
                return NavButton;

            // Only reached for plain items when no NavButton template is set.
            return base.SelectTemplate(item, container);
        }
    }
}
