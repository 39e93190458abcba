using Brivevex.Wpf.Types;
using Xunit;

namespace Brivevex.Tests
{
    /// <summary>The inputs of the add-register page (IP and port), the combo boxes, and the validation they rest on.</summary>
    public class InputValidationTests
    {
        [Fact]
        public void IpInput_RejectsWhatIsNoIPv4AndShowsWhy()
        {
            var ip = new IpInput();

            ip.Data = "256.1.1.1";
            Assert.True(ip.HasErrorMessage);
            Assert.Equal("Максимальное значение сегмента IPv4: 255", ip["Data"]);
            Assert.Null(ip.Data);

            ip.Data = "10.0.0.1.5";
            Assert.Equal("IPv4 состоит из 4ех сегментов", ip["Data"]);
            ip.Data = "10.a";
            Assert.Equal("Допускается ввод только цифр и знака '.'", ip["Data"]);

            ip.Data = "127,0,0,1";
            Assert.False(ip.HasErrorMessage);
            Assert.Null(ip["Data"]);
            Assert.Equal("127.0.0.1", ip.TypedData);
            Assert.False(ip.IsEmpty);
        }

        [Fact]
        public void PortInput_TakesWholeNumbersUpToItsMaximum()
        {
            var port = new PortStringInput();

            port.Data = "80a";
            Assert.True(port.HasErrorMessage);
            port.Data = "70000";
            Assert.Equal("Максимальное значение: 65536", port["Data"]);

            port.Data = "8080";
            Assert.False(port.HasErrorMessage);
            Assert.Equal(8080, port.AsLong());
        }

        [Fact]
        public void Validator_IsValidOnlyWhenEveryRequiredInputIsFilled()
        {
            var ip = new IpInput { AllowEmptyInput = false };
            var port = new PortStringInput { AllowEmptyInput = false };
            port.Data = "80";
            var validator = new Validator();
            validator.AddNotEmptyInputCheck(ip);
            validator.AddNotEmptyInputCheck(port);
            Assert.False(validator.IsValid);

            ip.Data = "192.168.0";
            Assert.False(validator.IsValid);
            ip.Data = "192.168.0.10";

            Assert.True(validator.IsValid);
        }

        private class ComboTarget
        {
            public System.Collections.Generic.List<object> Written { get; } = new System.Collections.Generic.List<object>();
            public object Selected { get => Written[Written.Count - 1]; set => Written.Add(value); }
        }

        [Fact]
        public void ComboBox_PickingAnEarlierEntryWritesOnlyThatEntrysValue()
        {
            var target = new ComboTarget();
            var combo = new ComboBoxBoolParamsCollection();
            foreach (string value in new[] { "first", "second", "third" })
                combo.Add(new ComboBoxBoolValueParam(target, nameof(ComboTarget.Selected)) { Value = value });

            combo.SelectedIndex = 2;
            Assert.Equal("third", target.Selected);
            combo.SelectedIndex = 1;

            Assert.Equal("second", target.Selected);
            Assert.Equal(new object[] { "third", "second" }, target.Written);
        }
    }
}
