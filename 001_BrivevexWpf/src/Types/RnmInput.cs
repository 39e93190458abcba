/*
 * Turns a digit-string input into one that accepts only non-negative whole numbers of at most 16
 * characters and treats a zero value as empty; both constructors apply the same title and
 * defaults.
 */
namespace Brivevex.Wpf.Types
{
    public class RnmInput : DigitStringInput
    {
        public const string DefaultTitle = "РНМ";
        public RnmInput()
        {
            this.Title = DefaultTitle;
            this.SetDefaultValues();
        }
        public RnmInput(object paramContext, string contextPropertyName) : base(paramContext, contextPropertyName)
        {
            this.Title = DefaultTitle;
            this.SetDefaultValues();
        }

        private void SetDefaultValues()
        {
            this.AllowNegative = false;
            this.AllowDecimal = false;
            this.TrimInput = true;
        }

        protected override bool IsEmptyCheck()
        {
            if (base.IsEmptyCheck()) return true;
            // Digits whose value, as AsLong returns it, is zero or less count as empty.
            return AsLong() <= 0;
        }

        protected override bool IsDataValid(object data)
        {
            if (base.IsDataValid(data) == false)
            {
                return false;
            }
            // The length limit runs only after base validation passes, and null strict data
            // becomes an empty string, which passes.
            string rnm = GetStrictData(data) ?? string.Empty;
            if (rnm.Length > 16)
            {
                this.OnDataValidationError("Длина РНМ не может быть больше 16 символов");
                return false;
            }
            return true;
        }
    }
}
