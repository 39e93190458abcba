/*
 * Combo-box tag item that holds a string value. The object Value, the IStringTag.Value and the KKT
 * tag value are kept in step through one backing field.
 */
using Brivevex.Core.Kkt;

namespace Brivevex.Wpf.Types.InputParams
{
    public class TagValueStringInputComboboxItem : ComboBoxTagValueItem, IStringTag
    {
        private string m_value;

        public override object Value
        {
            get { return ((IStringTag)this).Value; }
            // A value that is not a string is stored as null, because of the as cast.
            set { ((IStringTag)this).Value = value as string; }
        }

        public TagValueStringInputComboboxItem(int number) : base(number) { }
        public TagValueStringInputComboboxItem(int number, object paramContext, string contextPropertyName) : base(number, paramContext, contextPropertyName) { }

        string IStringTag.Value
        {
            get
            {
                return m_value;
            }
            set
            {
                // When the incoming value equals the current one, nothing is written, so this call
                // does not set KktTagValue again.
                if (m_value == value)
                    return;
                m_value = value;
                KktTagValue = value;
            }
        }

        /// <summary>
        /// Routes tag values coming from the base through the same setter, so m_value and
        /// KktTagValue are updated together.
        /// </summary>
        protected override void OnKktTagValueSet(string value)
        {
            ((IStringTag)this).Value = value;
        }
    }
}
