/*
 * Combo box tag item for a single flag stored as the strings "1" and "0". Its bool Data is the
 * real state; Value and the IStringTag view convert it to and from those strings. Setting Value
 * updates both Data and KktTagValue, while the IStringTag setter, which OnKktTagValueSet also
 * uses, changes only Data.
 */
using Brivevex.Core.Kkt;

namespace Brivevex.Wpf.Types
{
    public class TagValueFlagInput : ComboBoxTagValueItem, IStringTag
    {
        private string m_value;
        public override object Value
        {
            // Read from Data, so true gives "1" and false "0".
            get => !TypedData ? "0" : "1";
            set
            {
                // Accepts a bool or a string; any other type, including null, counts as false.
                bool boolValue = false;
                if (value is bool @bool)
                    boolValue = @bool;
                else if (value is string str)
                    boolValue = GetBoolValue(str);

                Data = boolValue;
                KktTagValue = boolValue ? "1" : "0";
            }
        }

        public TagValueFlagInput(int number) : base(number)
        {
        }

        public TagValueFlagInput(int number, object paramContext, string contextPropertyName) : base(number, paramContext, contextPropertyName)
        {
        }

        string IStringTag.Value
        {
            get => !TypedData ? "0" : "1";
            set => Data = GetBoolValue(value);
        }

        private bool GetBoolValue(string rawData)
        {
            bool result = false;
            // Only "1" after trimming is true: " 1 " gives true, while "true", "0" and empty give
            // false.
            if (string.IsNullOrEmpty(rawData))
                result = false;
            else
                switch (rawData.Trim())
                {
                    case "1":
                        result = true;
                        break;
                    case "0":
                    default:
                        result = false;
                        break;
                }

            return result;
        }

        /// <summary>
        /// Goes through the IStringTag setter so an incoming kkt string changes Data without
        /// writing KktTagValue back.
        /// </summary>
        protected override void OnKktTagValueSet(string value)
        {
            ((IStringTag)this).Value = value;
        }
    }
}
