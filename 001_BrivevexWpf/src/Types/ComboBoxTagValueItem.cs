/*
 * Abstract combobox parameter that doubles as a KKT tag: Number identifies the tag and KktTagValue
 * holds its string value. The generic Value property is mapped onto KktTagValue. Derived types can
 * react to new values through OnKktTagValueSet, and UpdateContextProperty pushes the current value
 * into the bound context property.
 */
namespace Brivevex.Wpf.Types
{
    public abstract class ComboBoxTagValueItem : ComboBoxBoolValueParam, Core.Kkt.ITag,IKktParamFlag
    {
        private string m_KktTagValue;
        public int Number { get; private set; }

        public override object Value 
        { 
            get => this.KktTagValue; 
            // A value that is not a string is stored as null.
            set => this.KktTagValue = value as string; 
        }

        public string KktTagValue { 
            get => m_KktTagValue;
            set
            {
                if (this.m_KktTagValue != value)
                {
                    this.m_KktTagValue = value;
                    OnKktTagValueSet(value);
                    OnPropertyChanged(nameof(Value));
                }
            } 
        }

        public ComboBoxTagValueItem(int number) : base()
        {
            this.Number = number;
        }

        public ComboBoxTagValueItem(int number, object paramContext, string contextPropertyName) : base(paramContext, contextPropertyName)
        {
            this.Number = number;
        }

        protected virtual void OnKktTagValueSet(string value)
        {
        }

        public void UpdateContextProperty()
        {
            SetContextProperty(this.KktTagValue);
        }
    }
}
