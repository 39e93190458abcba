/*
 * A money amount input with two fraction digits and up to 22 whole digits. AsLong and the tag
 * value give the amount in minor units.
 */
using System;
using System.Runtime.CompilerServices;

namespace Brivevex.Wpf.Types
{
    public class MoneyInput : DigitStringInput
    {
        #region Constructors

        public MoneyInput() : base()
        {
            SetDefaultSettings();
        }

        public MoneyInput(object paramContext, string contextPropertyName) : base(paramContext, contextPropertyName)
        {
            SetDefaultSettings();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void SetDefaultSettings()
        {
            // Set in this order, the derived length limit ends at 22 + 1 + 2 = 25 characters.
            AllowDecimal = true;
            AllowZeroInput = true;
            Precission = 2;
            MaxDigitCount = 22;
            TrimInput = true;
        }
        #endregion

        /// <summary>
        /// Pads the fraction to the precision. "12,5" gives 1250, "12" gives 1200, "12,05" gives
        /// 1205. The separator may be a comma or a point.
        /// </summary>
        public override long AsLong(string input)
        {
            string stringInput = input;
            if (string.IsNullOrEmpty(stringInput))
            {
                return 0;
            }

            long summ = 0L;

            int i = stringInput.IndexOfAny(DecimalSeparators);
            if (i > -1)
            {
                // l is the number of fraction digits typed; once the separator is removed, any
                // shortfall against the precision is filled with zeros. For "12,5": l = 1, diff =
                // 1, so "125" + "0" gives 1250.
                var l = stringInput.Length - i - 1;
                var diff = Precission - l;
                stringInput = stringInput.Remove(i, 1);
                if (diff > 0)
                {
                    stringInput += new string('0', diff);
                }
            }
            else
            {
                // Text without a separator gets two zeros, so "12" gives 1200.
                stringInput += "00";
            }

            long.TryParse(stringInput, out summ);
            return summ;
        }

        public override string AsTagValue()
        {
            return AsLong().ToString();
        }
    }
}
