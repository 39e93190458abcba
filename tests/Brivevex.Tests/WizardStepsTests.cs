/*
 * Checks that ReRegistrationStepsTitles numbers its visible steps from 1 in list order and keeps
 * only one step selected. It also checks that AutomaticInfoInput counts as filled only when both
 * its fields are set, and that it writes its values into KktParamsViewModel.
 */
using System.Linq;
using Brivevex.Wpf.Types;
using Brivevex.Wpf.ViewModel;
using Brivevex.Wpf.ViewModel.TabItemModels;
using Xunit;

namespace Brivevex.Tests
{
    /// <summary>The steps of the wizards: the re-registration steps, as its reasons show and hide them, and the KKT parameters step's inputs.</summary>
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
            // Only Reason and ReRegReport are visible, so ReRegReport is numbered 2; hidden steps
            // are skipped in the count.
            Assert.Equal(2, steps[3].VisibleIndex);

            // Making FnInfo visible renumbers the steps as they stand: Reason 1, FnInfo 2,
            // ReRegReport 3.
            steps[2].IsVisible = true;
            Assert.Equal(new[] { 1, 2, 3 }, steps.Where(s => s.IsVisible).Select(s => s.VisibleIndex));

            // Selecting FnInfo clears Reason's selection.
            steps[2].IsSelected = true;
            Assert.Equal(new[] { ReRegistrationStep.FnInfo }, steps.Where(s => s.IsSelected).Select(s => s.Step));
        }

        [Fact]
        public void AutomaticMode_IsFilledOnceItsNumberAndAddressAre()
        {
            var values = new KktParamsViewModel();
            // The property name tells the input which flag on the view model to set when it is
            // checked.
            var automatic = new AutomaticInfoInput(values, nameof(values.AutomaticMode));

            automatic.IsChecked = true;
            Assert.True(automatic.IsEmpty);
            automatic.AutomaticData.AutomaticNumber.Data = "7";
            // A number alone is not enough; the input stays empty until the address is filled as
            // well.
            Assert.True(automatic.IsEmpty);
            automatic.AutomaticData.AutomaticAddress.Data = "Москва, ул. Тверская, 1";

            Assert.False(automatic.IsEmpty);
            Assert.True(values.AutomaticMode);
            Assert.Equal("7", values.AutomaticDeviceNumber);
            Assert.Equal("Москва, ул. Тверская, 1", values.AutomaticAddress);
        }
    }
}
