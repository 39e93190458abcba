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
            // The upper limit is inclusive, so 65536 itself passes.
            MaxValue = 65536;
            AllowDecimal = false;
            AllowNegative = false;
            AllowZeroInput = true;
            TrimInput = true;
        }
    }
}
