/*
 * Step title tied to one registration step; the step is fixed at construction because its setter
 * is private.
 */
using Brivevex.Wpf.Types.Model;
using Brivevex.Wpf.ViewModel;

namespace Brivevex.Wpf.ViewModel.TabItemModels
{
    public class RegistrationStepTitle : StepDisplayInfo
    {
        public RegistrationStep Step { get; private set; }

        public RegistrationStepTitle(RegistrationStep step)
        {
            Step = step;
        }
    }
}
