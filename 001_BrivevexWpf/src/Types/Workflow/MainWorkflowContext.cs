/*
 * Navigation context for the main window. SetNextPage swaps the page shown in MainWindowViewModel
 * and refreshes the navigation buttons.
 */
using Brivevex.Core;
using Brivevex.Wpf.ViewModel;

namespace Brivevex.Wpf.Types.Workflow
{
    public class MainWorkflowContext : PageNavigationContext
    {
        public KktHostInfo[] KktConnections { get; set; }
        public MainWindowViewModel MainWindowViewModel { get; set; }

        public void SetNextPage(WorkflowPage current, WorkflowPage next)
        {
            // The page gets this context before it is shown and before OnNavigate, so its own
            // navigation commands can use it.
            next.SetContext(this);
            MainWindowViewModel.CurrentPage = next;

            next.OnNavigate(this);
            this.PreviosPage = current;

            // With no navigation panel, only the page itself is swapped.
            if (MainWindowViewModel.NavigationPanelContext != null)
                MainWindowViewModel.NavigationPanelContext.NavButtons = next?.GetNavigationButtons();
        }
    }
}
