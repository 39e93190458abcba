/*
 * String input for an INN that trims its input and, while typing, accepts only digits up to a
 * length of 12. In the emptiness check it demands exactly 10 or 12 digits with matching check
 * digits.
 */
using System;
using System.Linq;

namespace Brivevex.Wpf.Types
{
    public class INN_Input: StringInputParam
    {
        public INN_Input() : base()
        {
            this.SetDefault();
        }
        public INN_Input(object paramContext, string contextPropertyName) : base(paramContext, contextPropertyName)
        {
            this.SetDefault();
        }

        private void SetDefault()
        {
            this.Title = "ИНН";
            this.TrimInput = true;
        }

        /// <summary>
        /// Returns true for any unusable value, not only an empty one, and reports the reason. The
        /// check digits are verified only after the base check sees a value.
        /// </summary>
        protected override bool IsEmptyCheck()
        {
            if (base.IsEmptyCheck()) return true;
            
            string inn = this.TypedData;
            switch (inn.Length)
            {
                case 10:
                    // The first nine digits are weighted, and the result must equal the tenth
                    // digit. Example: 123456789 gives 2+8+30+12+25+54+28+48+72 = 279, and 279 mod
                    // 11 = 4, so 1234567894 passes.
                    int coeff10 = CheckDigit(inn, new int[] { 2, 4, 10, 3, 5, 9, 4, 6, 8 });
                    if (coeff10 != int.Parse(inn[9].ToString()))
                    {
                        this.OnDataValidationError("Некорректный ИНН");
                        return true;
                    }
                    break;
                case 12:
                    int coeff11 = CheckDigit(inn, new int[] { 7, 2, 4, 10, 3, 5, 9, 4, 6, 8 });
                    // For 12 digits, two check digits are used: the first ten digits give the
                    // eleventh, and the first eleven digits, including that one, give the twelfth.
                    int coeff12 = CheckDigit(inn, new int[] { 3, 7, 2, 4, 10, 3, 5, 9, 4, 6, 8 });
                    if (coeff11 != int.Parse(inn[10].ToString()) || coeff12 != int.Parse(inn[11].ToString()))
                    {
                        this.OnDataValidationError("Некорректный ИНН");
                        return true;
                    }
                    break;
                default:
                    this.OnDataValidationError("Величина ИНН - 10 или 12 цифр");
                    return true;
            }
            this.ClearDataErrorMessage();
            return false;
        }

        protected override bool IsDataValid(object data)
        {
            if(base.IsDataValid(data) == false)
            {
                return false;
            }
            // Shorter lengths pass here so that partial input can be typed; the rule of exactly 10
            // or 12 digits is applied in IsEmptyCheck.
            if (data == null) return true;

            if (data is string str)
            {
                if (!String.IsNullOrEmpty(str))
                {
                    // Every character is checked, since a pasted value arrives whole.
                    if (str.All(Char.IsDigit) == false)
                    {
                        HandleErrorMessage(nameof(Data), "Допустим ввод только цифр");
                        return false;
                    }
                    if (str.Length > 12)
                    {
                        HandleErrorMessage(nameof(Data), "Величина ИНН - не более 12 цифр");
                        return false;
                    }
                    return true;
                }
            }
            return true;
        }

        private int CheckDigit(string inn, int[] coefficients)
        {
            int sum = 0;
            for (int i = 0; i < coefficients.Length; i++)
            {
                sum += coefficients[i] * int.Parse(inn[i].ToString());
            }
            // A remainder of 10 becomes 0, so the result is always a single digit.
            sum %= 11;
            if(sum > 9)
            {
                sum %= 10;
            }
            return sum;
        }
    }
}
