/*
 * Checkable entry of an array tag: it carries the tag Number, fixed at construction, and a string
 * Value, which KktTagValue aliases. Collections compare the Number to reject items of another tag,
 * and the debugger view shows the value next to the checked state.
 */
using Brivevex.Core.Kkt;
using Brivevex.Wpf.Types;
using System.Diagnostics;

namespace Brivevex.Wpf.Types
{
    [DebuggerDisplay("{DebugDisplay()}")]
    public class KktArrayItemInput : BoolInputParam, IKktParamFlag, IStringArrayItem, ITag
    {
        public KktArrayItemInput(int number)
        {
            Number = number;
        }

        public KktArrayItemInput(int number, object paramContext, string contextPropertyName)
            : base(paramContext, contextPropertyName)
        {
            Number = number;
        }

        public int Number { get; private set; }

        private string m_Value;
        /// <summary>
        /// Значение только отображается. То, что будет записано в архив, определяется в свойствах самого элемента
        /// </summary>
        public string Value
        {
            get => m_Value;
            set
            {
                // Equal strings are skipped so no change notification is raised.
                if (m_Value == value)
                    return;

                m_Value = value;
                OnPropertyChanged();
            }
        }

        public string KktTagValue
        {
            get => Value;
            set => Value = value;
        }

        private string DebugDisplay()
        {
            return $"{KktTagValue} : {TypedData}";
        }
    }
}
