/*
 * Validates and converts text typed as a number that may have a minus sign and one decimal
 * separator (a comma or a point). IsDataValid checks, in order, the whole length, the sign, the
 * characters, the fraction digits against the precision, the digits before the separator against
 * MaxDigitCount, and the AsLong value against MaxValue. The setters of MaxDigitCount,
 * AllowDecimal, AllowNegative and Precission keep a derived length limit in step, so the limit
 * depends on the order they are set in. The conversions read TypedData, and AsDecimal also uses
 * the separator position stored by the last validation. Every data change recomputes IsZero.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;

namespace Brivevex.Wpf.Types
{
    public class DigitStringInput : StringInputParam
    {
        #region Constant

        /// <summary>
        /// The AllowDecimal setter applies this when decimals are switched on and no precision has
        /// been set yet.
        /// </summary>
        private const int DefaultPrecission = 2;

        /// <summary>
        /// Either may be typed as the decimal separator.
        /// </summary>
        protected static readonly char[] DecimalSeparators = { ',', '.' };

        #endregion

        #region Private fields

        /// <summary>
        /// Position of the separator found by the last IsDataValid run, or -1 when it found none.
        /// HasDelimiter reads it, and so AsDecimal depends on it.
        /// </summary>
        private int m_DelimiterIndex = -1;
        /// <summary>
        /// Longest text accepted before the per-character checks: the digit limit, plus one place
        /// for the separator and the fraction digits, plus one for the minus. For example,
        /// MaxDigitCount 22 with precision 2 and no negatives gives 22 + 1 + 2 = 25.
        /// </summary>
        private int m_TotalMaxDigitCount;
        private bool m_IsZero;
        private int m_MaxDigitCount;
        private bool m_AllowDecimal;
        private bool m_AllowNegative;
        private int m_Precission;
        /// <summary>
        /// -1 turns the maximum check off. Any other value is compared with AsLong of the text, so
        /// it is in the units that AsLong returns.
        /// </summary>
        private long m_MaxValue = -1;

        #endregion

        #region Constructors

        public DigitStringInput()
        {
            SetDefaults();
        }

        public DigitStringInput(object paramContext, string contextPropertyName) : base(paramContext, contextPropertyName)
        {
            SetDefaults();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void SetDefaults()
        {
            TrimInput = true;
        }
        #endregion

        #region Public properties

        public int MaxDigitCount
        {
            get => m_MaxDigitCount;
            // Values of zero or less, and the current value, are ignored. Otherwise the limit is
            // rebuilt from the new value with the present decimal and sign settings; for example,
            // 10 with decimals at precision 2 and negatives allowed gives 10 + 1 + 2 + 1 = 14.
            set
            {
                if (value > 0 && value != m_MaxDigitCount)
                {
                    m_MaxDigitCount = value;
                    m_TotalMaxDigitCount = value;

                    if (AllowDecimal)
                    {
                        m_TotalMaxDigitCount = m_TotalMaxDigitCount + 1 + m_Precission;
                    }

                    if (AllowNegative)
                    {
                        m_TotalMaxDigitCount++;
                    }
                }
            }
        }

        public long MaxValue
        {
            get => m_MaxValue;
            set
            {
                if (m_MaxValue == value) return;
                m_MaxValue = value;
                OnPropertyChanged(nameof(MaxValue));
            }
        }
        #endregion

        #region Validatings

        /// <summary>
        /// Empty text always counts as empty and returns true; the required-value error is raised
        /// only when AllowZeroInput is false. Non-empty text clears any earlier error.
        /// </summary>
        protected override bool IsEmptyCheck()
        {
            if (string.IsNullOrEmpty(Data as string))
            {
                if (!AllowZeroInput)
                {
                    OnDataValidationError("Значение должно быть заполнено");
                }
                return true;
            }

            ClearDataErrorMessage();
            return false;
        }

        protected override bool IsDataValid(object data)
        {
            if (!base.IsDataValid(data)) return false;

            var stringData = data as string;
            // Empty text passes here; whether it is acceptable is left to IsEmptyCheck.
            if (string.IsNullOrEmpty(stringData))
            {
                return true;
            }

            // With a digit limit set, the whole text, sign and separator included, is first
            // compared with the derived length limit.
            if (m_MaxDigitCount > 0 && stringData.Length > m_TotalMaxDigitCount)
            {
                OnDataValidationError($"Значение ограничено {m_MaxDigitCount} разрядами");
                return false;
            }

            if (stringData[0] == '-' && !AllowNegative)
            {
                OnDataValidationError("Отрицательные значения не разрешены");
                return false;
            }

            // The separator position is reset before the scan, so text without a separator leaves
            // HasDelimiter false.
            bool hasDelimiter = false;
            int d_count = 0;
            m_DelimiterIndex = -1;
            for (int i = 0; i < stringData.Length; i++)
            {
                var ch = stringData[i];

                // A leading minus has already passed the sign check above.
                if (!char.IsDigit(ch) && !(i == 0 && ch == '-'))
                {
                    // With decimals off, any character other than a digit or a leading minus
                    // fails, including a separator.
                    if (!AllowDecimal)
                    {
                        OnDataValidationError($"Допустимы только целые числа (от 0 до 9)");
                        return false;
                    }

                    if (ch == ',' || ch == '.')
                    {
                        if (hasDelimiter)
                        {
                            OnDataValidationError("Десятичный разделитель уже был указан");
                            return false;
                        }

                        hasDelimiter = true;
                        m_DelimiterIndex = i;
                    }
                    else
                    {
                        OnDataValidationError($"Допустимы только числа (от 0 до 9)");
                        return false;
                    }
                }
                else if (hasDelimiter)
                {
                    // Each digit after the separator counts toward the precision; with precision
                    // 2, "1,234" fails at its third fraction digit.
                    d_count++;
                    if(d_count > m_Precission)
                    {
                        OnDataValidationError($"Допустимая точность: {m_Precission} знака после запятой");
                        return false;
                    }
                }
            }

            // The whole length above also counts the separator and the fraction, so the digits
            // before the separator are checked on their own.
            int integerDigits = (hasDelimiter ? m_DelimiterIndex : stringData.Length) - (stringData[0] == '-' ? 1 : 0);
            // For "-123,45" the separator sits at index 4, so 4 - 1 = 3 digits are checked against
            // the limit.
            if (m_MaxDigitCount > 0 && integerDigits > m_MaxDigitCount)
            {
                OnDataValidationError($"Значение ограничено {m_MaxDigitCount} разрядами");
                return false;
            }

            // AsLong is virtual, so the number compared depends on the subclass. The base drops
            // the separator without scaling, so "12,5" is compared as 125, while MoneyInput
            // compares 1250.
            if (m_MaxValue > -1 && AsLong(stringData) > m_MaxValue)
            {
                OnDataValidationError($"Максимальное значение: {m_MaxValue}");
                return false;
            }

            return true;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Raises a change only when the value flips; OnDataChanged sets it after every data
        /// change.
        /// </summary>
        public bool IsZero
        {
            get => m_IsZero;
            private set
            {
                if (m_IsZero == value) return;
                m_IsZero = value;
                OnPropertyChanged(nameof(IsZero));
            }
        }

        /// <summary>
        /// Reflects the last validation run, not the current text, until IsDataValid runs again.
        /// </summary>
        public bool HasDelimiter
        {
            get => m_DelimiterIndex > -1;
        }

        public int DelimiterIndex { get; protected set; }

        public bool AllowDecimal
        {
            get => m_AllowDecimal;
            set
            {
                // Switching decimals on with no precision yet sets the default of 2 through
                // Precission, which also rebuilds the length limit. Switching them off leaves the
                // limit as it is.
                if (m_AllowDecimal != value)
                {
                    m_AllowDecimal = value;
                    if (m_AllowDecimal && m_Precission == 0)
                    {
                        Precission = DefaultPrecission;
                    }
                }
            }
        }

        public bool AllowZeroInput { get; set; }

        public bool AllowNegative
        {
            get => m_AllowNegative;
            set
            {
                // Shifts the derived length limit by one place for the minus in each direction,
                // instead of rebuilding it.
                if (value != m_AllowNegative)
                {
                    m_AllowNegative = value;
                    m_TotalMaxDigitCount += value ? 1 : -1;
                }
            }
        }

        public int Precission
        {
            get => m_Precission;
            set
            {
                // Values of zero or less are ignored. The limit is rebuilt with one place for the
                // separator whatever AllowDecimal is; for example, MaxDigitCount 22 and precision
                // 3 give 22 + 1 + 3 = 26.
                if (value > 0 && value != m_Precission)
                {
                    m_Precission = value;
                    m_TotalMaxDigitCount = m_MaxDigitCount + 1/*DelimiterSymbol*/ + value + (m_AllowNegative ? 1 : 0);
                }
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Returns 0 for empty text, and also when parsing fails, since the TryParse result is not
        /// checked.
        /// </summary>
        public virtual decimal AsDecimal()
        {
            var data = TypedData;
            if(string.IsNullOrEmpty(data))
            {
                return decimal.Zero;
            }

            decimal d = default(decimal);
            // A typed comma becomes a point, so the invariant-culture parse reads it as the
            // separator; HasDelimiter comes from the last validation.
            if (HasDelimiter)
            {
                data = data.Replace(",", ".");
            }
         

            decimal.TryParse(data, NumberStyles.Any, CultureInfo.InvariantCulture, out d);
            return d;
        }

        /// <summary>
        /// IsZero is recomputed from the typed data after the base handling.
        /// </summary>
        protected override void OnDataChanged(object newData)
        {
            base.OnDataChanged(newData);
            IsZero = CheckZero(TypedData);
        }

        /// <summary>
        /// Formats minor units into text. With precision 2, 5 gives "0" + separator + "05", 1234
        /// gives "12" + separator + "34", and 1200 gives "12" with the zero fraction dropped; a
        /// negative value gets its minus in front.
        /// </summary>
        public void SetLong(long v)
        {
            // Only the digits of the magnitude are formatted, and the sign is added at the end.
            // long.MinValue makes Math.Abs throw OverflowException.
            string data = Math.Abs(v).ToString();
            if(Precission > 0)
            {
                // A value with no more digits than the precision gets a zero whole part; for
                // example, 5 at precision 2 becomes "0" + separator + "05".
                if(data.Length <= Precission)
                {
                    data = $"0{Wpf.Constants.Global.DecimalDelimiter}{data.PadLeft(Precission, '0')}";
                }
                else if(data.Substring(data.Length - Precission, Precission) != new string('0',Precission))
                {
                    StringBuilder sb = new StringBuilder(data);
                    data = sb.Insert(data.Length - Precission, Wpf.Constants.Global.DecimalDelimiter).ToString();
                }
                else
                {
                    // A fraction of all zeros is dropped, leaving only the whole part.
                    data = data.Substring(0, data.Length - Precission);
                }
            }

            Data = v < 0 ? "-" + data : data;
        }

        /// <summary>
        /// True for null, blank, or any text with no digit other than 0, so "0,00" and "-0" count
        /// as zero. Characters that are not digits are skipped.
        /// </summary>
        private bool CheckZero(string rawData)
        {
            if(rawData == null)
            {
                return true;
            }

            rawData = rawData.Trim();
            if (string.IsNullOrEmpty(rawData))
            {
                return true;
            }

            for(int i = 0;i < rawData.Length;i++)
            {
                var ch = rawData[i];
                if(char.IsDigit(ch) && ch != '0')
                {
                    return false;
                } 

            }

            return true;
        }

        /// <summary>
        /// Returns "0" for empty text. Otherwise the text is parsed as a double and written back in
        /// invariant culture, so "12,50" gives "12.5"; a failed parse leaves 0 and gives "0".
        /// </summary>
        public override string AsTagValue()
        {
            var data = TypedData;
            if (string.IsNullOrEmpty(data))
                return "0";

            // Either separator may have been typed, so the text is read with a point whatever the
            // culture.
            double v;
            double.TryParse(data.Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out v);

            var str = v.ToString(CultureInfo.InvariantCulture);
            return str.Replace(",",".");
        }

        public long AsLong()
        {
            return AsLong(TypedData);
        }

        /// <summary>
        /// Removes the separator (a comma or a point) and parses the digits, so "12,5" gives 125
        /// with no scaling; returns 0 if parsing fails.
        /// </summary>
        public virtual long AsLong(string data)
        {
            string stringData = data;
            if(string.IsNullOrEmpty(stringData))
            {
                return 0;
            }

            long summ = 0L;

            // Only the first separator is removed; a second one makes the parse fail and the
            // result 0.
            int i = stringData.IndexOfAny(DecimalSeparators);
            if(i > -1)
            {
                stringData = stringData.Remove(i, 1);
            }

            long.TryParse(stringData, out summ);
            return summ;
        }

        #endregion


    }
}
