/*
 * The main workflow, made of the Intro, KktSearch and AddKkt pages in that order with a
 * MainWorkflowContext. Intro becomes the current page.
 */
using System.Collections.Generic;

using Brivevex.Wpf.View;
using Brivevex.Wpf.View.Pages;

namespace Brivevex.Wpf.Types.Workflow
{
    public class MainWorkflow : WpfWorkflow
    {
        public MainWorkflow() : base(
            new MainWorkflowContext(),
            new List<WorkflowPage>
            {
                new Intro(),
                new KktSearch(),
                new AddKkt(),
            })
        {
        }
    }
}
