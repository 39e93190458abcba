/*
 * Closes the generic step-title collection over registration step titles.
 */
using Brivevex.Wpf.Types;
using Brivevex.Wpf.ViewModel;

namespace Brivevex.Wpf.ViewModel.TabItemModels
{
    public class RegistrationWorkflowTitles : WorkflowStepsTitlesCollection<RegistrationStepTitle>
    {
    }
}
