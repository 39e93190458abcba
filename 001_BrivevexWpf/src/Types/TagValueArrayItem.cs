/*
 * Combo box tag item whose value is one string member of an array tag. TagItemValue and the base
 * KktTagValue are kept equal in both directions: setting one writes the other, and the inequality
 * check stops the round trip after one step.
 */
using Brivevex.Core.Kkt;

namespace Brivevex.Wpf.Types
{
    public class TagValueArrayItem : ComboBoxTagValueItem, IStringArrayItem
    {
        public override object Value
        {
            get => TagItemValue;
            // Non-string values become null.
            set => TagItemValue = value as string;
        }

        public TagValueArrayItem(int number) : base(number)
        {
        }

        public TagValueArrayItem(int number, object paramContext, string contextPropertyName) : base(number, paramContext, contextPropertyName)
        {
        }

        private string m_TagItemValue;
        /// <summary>
        /// Значение только отображается. То, что будет записано в архив, определяется в свойствах самого элемента
        /// </summary>
        public string TagItemValue
        {
            get => m_TagItemValue;
            set
            {
                if (m_TagItemValue != value)
                {
                    // The field is assigned before KktTagValue, so if the base calls back through
                    // OnKktTagValueSet with the same string, this setter sees no change and stops.
                    m_TagItemValue = value;
                    KktTagValue = value;
                }
            }
        }

        string IStringArrayItem.Value => TagItemValue;

        protected override void OnKktTagValueSet(string value)
        {
            TagItemValue = value;
        }
    }
}
