using System.Linq;
using Brivevex.Wpf.Types;
using Brivevex.Wpf.ViewModel.TabItemModels;
using Xunit;

namespace Brivevex.Tests
{
    /// <summary>The steps of the re-registration wizard, as its reasons show and hide them.</summary>
    public class WizardStepsTests
    {
        [Fact]
        public void Steps_AreNumberedByVisibilityAndOnlyOneIsSelected()
        {
            var steps = new ReRegistrationStepsTitles
            {
                new ReRegistrationStepTitle(ReRegistrationStep.Reason) { IsSelected = true },
                new ReRegistrationStepTitle(ReRegistrationStep.OrgParams) { IsVisible = false },
                new ReRegistrationStepTitle(ReRegistrationStep.FnInfo) { IsVisible = false },
                new ReRegistrationStepTitle(ReRegistrationStep.ReRegReport),
            };
            Assert.Equal(2, steps[3].VisibleIndex);

            steps[2].IsVisible = true;
            Assert.Equal(new[] { 1, 2, 3 }, steps.Where(s => s.IsVisible).Select(s => s.VisibleIndex));

            steps[2].IsSelected = true;
            Assert.Equal(new[] { ReRegistrationStep.FnInfo }, steps.Where(s => s.IsSelected).Select(s => s.Step));
        }
    }
}
