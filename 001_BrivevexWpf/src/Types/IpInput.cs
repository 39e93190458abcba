/*
 * String input for an IPv4 address with a default title. Incoming text is normalised before it is
 * stored, turning commas into dots and collapsing a trailing double dot. Validation checks text as
 * it is typed, so partial addresses such as "192.168." pass, while the emptiness check treats only
 * complete addresses as filled.
 */
using System.Linq;

namespace Brivevex.Wpf.Types
{
    public class IpInput : StringInputParam
    {
        public IpInput() 
        {
            SetDefault();
        }

        public IpInput(object paramContext, string contextPropertyName) 
            : base(paramContext, contextPropertyName)
        {
            SetDefault();
        }

        private void SetDefault()
        {
            Title = "IP";
        }

        protected override void BeforeDataSet(ref object incomeData)
        {
            base.BeforeDataSet(ref incomeData);

            if (incomeData is string @string && !string.IsNullOrEmpty(@string))
            {
                // Commas count as separators: "192,168" becomes "192.168".
                var stringWithCorrectDelimiters = @string.Replace(',', '.');
                incomeData = stringWithCorrectDelimiters;

                // A doubled separator at the end, e.g. "10.0.," turned into "10.0..", becomes
                // "10.0."; Replace collapses every ".." in the string, not only the last.
                if (stringWithCorrectDelimiters.EndsWith(".."))
                {
                    incomeData = stringWithCorrectDelimiters.Replace("..", ".");
                }
            }
        }

        protected override bool IsEmptyCheck()
        {
            // Anything the base considers empty stays empty.
            if (base.IsEmptyCheck())
                return true;

            var data = TypedData;
            if (char.IsDigit(data[data.Length - 1]))
            {
                if (data.Where(c => c == '.').Count() == 3)
                {
                    return false;
                }
            }
            return true;
        }

        protected override bool IsDataValid(object data)
        {
            if (base.IsDataValid(data))
            {
                if (data is string @string)
                {
                    if (!string.IsNullOrEmpty(@string))
                    {
                        // Scans character by character, counting digits in the current segment and
                        // dots seen so far; a dot resets the digit count for the next segment.
                        var deliemterCounter = 0;
                        var numbersCounter = 0;
                        var index = -1;
                        foreach (var c in @string)
                        {
                            index++;
                            if (char.IsDigit(c))
                            {
                                numbersCounter++;
                                if (numbersCounter > 3)
                                {
                                    HandleErrorMessage(nameof(Data), $"IPv4 допускает только 3 цифры в сегменте");
                                    return false;
                                }
                                else if (numbersCounter == 3)
                                {
                                    // On the third digit of a segment, the three characters ending
                                    // here are that segment, so "300" in "10.300" fails the 255
                                    // limit; shorter segments can't exceed 255.
                                    var triple = @string.Substring(index - 2, 3);
                                    if(int.Parse(triple) > 255)
                                    {
                                        HandleErrorMessage(nameof(Data), $"Максимальное значение сегмента IPv4: 255");
                                        return false;
                                    }
                                }
                            }
                            else if (c == '.')
                            {
                                deliemterCounter++;
                                // A fourth dot would start a fifth segment.
                                if (deliemterCounter > 3)
                                {
                                    HandleErrorMessage(nameof(Data), $"IPv4 состоит из 4ех сегментов");
                                    return false;
                                }
                                numbersCounter = 0;
                            }
                            else
                            {
                                // Any character other than a digit or a dot rejects the whole
                                // value, spaces included.
                                HandleErrorMessage(nameof(Data), $"Допускается ввод только цифр и знака '.'");
                                return false;
                            }
                        }
                    }
                }
            }
            else
            {
                return false;
            }

            // Reaching here only means no rule was broken so far; completeness is judged by
            // IsEmptyCheck.
            return true;
        }
    }
}
