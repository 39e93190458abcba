/*
 * A digit-only input with the title DefaultTitle that refuses negatives, decimals and empty text,
 * treats a value of zero or below as empty, and allows at most 16 characters of the text
 * GetStrictData returns. No MaxDigitCount is set, so the base length and digit limits do not
 * apply.
 */
namespace Brivevex.Wpf.Types
{
    public class FnNumberInput : DigitStringInput
    {
        public const string DefaultTitle = "Номер фискального накопителя";

        public FnNumberInput()
        {
            Title = DefaultTitle;
            SetDefaultValues();
        }

        public FnNumberInput(object paramContext, string contextPropertyName) : base(paramContext, contextPropertyName)
        {
            Title = DefaultTitle;
            SetDefaultValues();
        }

        private void SetDefaultValues()
        {
            AllowNegative = false;
            AllowDecimal = false;
            AllowZeroInput = false;
            TrimInput = true;
        }

        protected override bool IsEmptyCheck()
        {
            // Empty text, or a number that is not above zero, counts as empty.
            if (base.IsEmptyCheck()) return true;

            return AsLong() <= 0;
        }

        /// <summary>
        /// The base digit checks run first, so the length check sees only text that has already
        /// passed them.
        /// </summary>
        protected override bool IsDataValid (object data)
        {
            if (!base.IsDataValid(data)) return false;

            if ((GetStrictData(data) ?? string.Empty).Length > 16)
            {
                OnDataValidationError($"Длина РНМ не может быть больше 16 символов");
                return false;
            }

            return true;
        }
    }
}
