/*
 * Specializes the step-title collection for re-registration steps. Each title carries its step and
 * raises PropertyChanged when a different step is assigned.
 */
using Brivevex.Wpf.Types;
using Brivevex.Wpf.Types.Model;
using Brivevex.Wpf.ViewModel;

namespace Brivevex.Wpf.ViewModel.TabItemModels
{
    public class ReRegistrationStepsTitles : WorkflowStepsTitlesCollection<ReRegistrationStepTitle>
    {
    }
 
    public class ReRegistrationStepTitle : StepDisplayInfo
    {
        private ReRegistrationStep m_Step;
        public ReRegistrationStep Step
        {
            get { return m_Step; }
            set
            {
                if (m_Step == value) { return; }
                m_Step = value;
                OnPropertyChanged(nameof(Step));
            }
        }

        public ReRegistrationStepTitle(ReRegistrationStep step) 
        {
            Step = step;
        }
    }


}
