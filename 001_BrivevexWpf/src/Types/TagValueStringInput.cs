/*
 * String input that also serves as a numbered string tag, exposing its typed text both as the
 * IStringTag value and as the tag value.
 */
using Brivevex.Core.Kkt;

namespace Brivevex.Wpf.Types
{
    public class TagValueStringInput : StringInputParam, IStringTag
    {
        public int Number { get; private set; }

        string IStringTag.Value
        {
            get => this.TypedData;
            set
            {
                // A value equal to the current one is not reassigned to TypedData.
                if (this.TypedData == value) return;
                this.TypedData = value;
            }
        }

        public TagValueStringInput(int number) : base()
        {
            this.Number = number;
        }

        public TagValueStringInput(int number, object paramContext, string contextPropertyName):base(paramContext, contextPropertyName)
        {
            this.Number = number;
        }

        public override string AsTagValue() => this.TypedData;
    }
}
