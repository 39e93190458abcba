/*
 * A whole-number, non-negative input titled for a network port and limited by MaxValue to 65535.
 * Empty text is accepted without an error.
 */
namespace Brivevex.Wpf.Types
{
    public class PortStringInput : DigitStringInput
    {
        public PortStringInput()
        {
            SetDefaultValues();
        }
        public PortStringInput(object paramContext, string contextPropertyName) : base(paramContext, contextPropertyName)
        {
            SetDefaultValues();
        }

        private void SetDefaultValues()
        {
            Title = "Порт";
            // The upper limit is inclusive: 65535 is the highest port.
            MaxValue = 65535;
            AllowDecimal = false;
            AllowNegative = false;
            AllowZeroInput = true;
            TrimInput = true;
        }
    }
}
