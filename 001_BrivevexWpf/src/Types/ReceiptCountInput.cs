/*
 * Digit-only input for a receipt count that is trimmed, non-negative and at most eight digits
 * long, set up the same way by both constructors.
 */
namespace Brivevex.Wpf.Types
{
    public class ReceiptCountInput : DigitStringInput
    {
        public ReceiptCountInput() : base()
        {
            this.SetDefaultValues();
        }
        public ReceiptCountInput(object paramContext, string contextPropertyName) : base(paramContext, contextPropertyName)
        {
            this.SetDefaultValues();
        }

        private void SetDefaultValues()
        {
            this.AllowNegative = false;
            this.MaxDigitCount = 8;
            this.TrimInput = true;
        }
    }
}
