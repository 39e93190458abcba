/*
 * Shared navigation state handed to workflow pages. MainWorkflowContext sets PreviosPage when it
 * switches pages.
 */
using Brivevex.Wpf.Controls;

namespace Brivevex.Wpf.Types.Workflow
{
    public class PageNavigationContext
    {
        public WorkflowPage PreviosPage { get; set; }
        public WorkflowPage NextPage { get; set; }
        public NavigationPanelContext NavigationPanelContext { get; set; }
    }
}
