/*
 * Sets text on each input type through Data and checks what the input keeps, the message its
 * indexer gives for "Data" and the numbers it makes of the text. The last two tests check how a
 * Validator judges required inputs and how a bool-param collection writes the chosen value to
 * another object.
 */
using Brivevex.Wpf.Types;
using Xunit;

namespace Brivevex.Tests
{
    /// <summary>The inputs of the add-register page (IP and port), the number, INN and combo box inputs, and the validation they rest on.</summary>
    public class InputValidationTests
    {
        [Fact]
        public void IpInput_RejectsWhatIsNoIPv4AndShowsWhy()
        {
            var ip = new IpInput();

            ip.Data = "256.1.1.1";
            Assert.True(ip.HasErrorMessage);
            Assert.Equal("Максимальное значение сегмента IPv4: 255", ip["Data"]);
            // A rejected text does not stay: Data reads back as null while the indexer holds the
            // reason.
            Assert.Null(ip.Data);

            ip.Data = "10.0.0.1.5";
            Assert.Equal("IPv4 состоит из 4ех сегментов", ip["Data"]);
            ip.Data = "10.a";
            Assert.Equal("Допускается ввод только цифр и знака '.'", ip["Data"]);

            // Commas are read as dots, so this is taken as a valid 127.0.0.1.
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
            port.Data = "65536";
            Assert.Equal("Максимальное значение: 65535", port["Data"]);

            port.Data = "8080";
            Assert.False(port.HasErrorMessage);
            Assert.Equal(8080, port.AsLong());
        }

        [Fact]
        public void DigitInputs_ReadEitherSeparatorAndWriteMinorUnitsInFull()
        {
            var money = new MoneyInput { Data = "12.50" };
            var digits = new DigitStringInput { AllowDecimal = true, Data = "2,5" };

            // MoneyInput reads 12.50 as 1250 minor units, and the decimal input reads a comma as a
            // dot, giving the tag value 2.5.
            Assert.Equal(1250, money.AsLong());
            Assert.Equal("2.5", digits.AsTagValue());
            digits.Data = "12.5";
            Assert.Equal(125, digits.AsLong());
            // SetLong(5) writes 0,05, with a comma and two places, and AsLong reads it back as 5.
            digits.SetLong(5);
            Assert.Equal("0,05", digits.Data);
            Assert.Equal(5, digits.AsLong());
        }

        [Fact]
        public void NumberInputs_TakeASignWhereAllowedAndCountAnEmptyStorageNumberAsEmpty()
        {
            var signed = new DigitStringInput { AllowNegative = true, Data = "-5" };
            var fn = new FnNumberInput { Data = "12" };
            var inn = new INN_Input { Data = "12a4567890" };

            Assert.False(signed.HasErrorMessage);
            Assert.Equal(-5, signed.AsLong());
            fn.Data = "";
            Assert.True(fn.IsEmpty);
            // A letter in the INN makes it an error and leaves Data null, as with the IP.
            Assert.True(inn.HasErrorMessage);
            Assert.Null(inn.Data);
        }

        [Fact]
        public void ReceiptProductList_IsEmptyBeforeAnyRowIsAdded()
        {
            Assert.True(new ProductsCollection().IsEmpty);
        }

        [Fact]
        public void Validator_IsValidOnlyWhenEveryRequiredInputIsFilled()
        {
            // With AllowEmptyInput false, an empty input fails the validator. The port already
            // holds 80, so only the IP decides the three results below.
            var ip = new IpInput { AllowEmptyInput = false };
            var port = new PortStringInput { AllowEmptyInput = false };
            port.Data = "80";
            var validator = new Validator();
            validator.AddNotEmptyInputCheck(ip);
            validator.AddNotEmptyInputCheck(port);
            Assert.False(validator.IsValid);

            // Three segments are not an IPv4 address, so the IP stays invalid.
            ip.Data = "192.168.0";
            Assert.False(validator.IsValid);
            ip.Data = "192.168.0.10";

            Assert.True(validator.IsValid);
        }

        /// <summary>
        /// Records every value written to Selected. The getter gives the last one and would throw
        /// if it were read before any write.
        /// </summary>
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
            // Adding the entries wrote nothing, and each selection wrote only its own value, so
            // the record holds exactly these two.
            Assert.Equal(new object[] { "third", "second" }, target.Written);
        }
    }
}
