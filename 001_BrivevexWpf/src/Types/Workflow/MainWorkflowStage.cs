/*
 * Holds a page, its navigation panel context and its view model together; all three are fixed at
 * construction.
 */
using System.Windows.Controls;

using Brivevex.Wpf.Controls;

namespace Brivevex.Wpf.Types.Workflow
{
    public class MainWorkflowStage
    {
        public Page Page { get; private set; }
        public NavigationPanelContext NavigationContext { get; private set; }
        public object PageViewModel { get; private set; }

        public MainWorkflowStage(Page page, NavigationPanelContext navigationContext, object pageViewModel)
        {
            Page = page;
            NavigationContext = navigationContext;
            PageViewModel = pageViewModel;
        }
    }
}
