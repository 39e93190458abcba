/*
 * Keeps the back command and the page's buttons in plain fields; each setter stores the value and
 * then calls the inherited OnPropertyChanged with the property's name so bindings re-read it.
 */
using System.Collections.Generic;
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Types;
using Brivevex.Wpf.ViewModel;

namespace Brivevex.Wpf.Controls
{
    /// <summary>
    /// DataContext of the navigation panel: the back action and the current page's buttons.
    /// </summary>
    public class NavigationPanelContext : ViewModelBase
    {
        private ActionCommand m_PreviosAction;
        private IEnumerable<NavPanelButtonInfo> m_NavButtons;

        public ActionCommand PreviosAction
        {
            get => m_PreviosAction;
            set
            {
                // The change is raised even when the same command is set again, since no equality
                // check is made.
                m_PreviosAction = value;
                OnPropertyChanged(nameof(PreviosAction));
            }
        }

        public IEnumerable<NavPanelButtonInfo> NavButtons
        {
            get => m_NavButtons;
            set
            {
                m_NavButtons = value;
                OnPropertyChanged(nameof(NavButtons));
            }
        }
    }
}
