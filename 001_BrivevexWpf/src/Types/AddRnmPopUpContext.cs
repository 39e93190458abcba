/*
 * Backs a pop-up that asks for an RNM and stores it on the currently selected KKT. InitInputs
 * creates the RnmInput and marks it as non-empty. InitBaseValidatingRules registers that same
 * instance with the Validator. SetCommand copies the typed value into
 * App.Context.SelectedKkt.KktRegNumber and then closes the pop-up.
 */
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Types.PopUpDataContexs;

namespace Brivevex.Wpf.Types
{
    public class AddRnmPopUpContext : ValidatingInputsPopUpContext
    {
        private RnmInput m_RnmInput;
        public string Title => "Ввод РНМ";

        public RnmInput RnmInput
        {
            get => this.m_RnmInput;
            set
            {
                if (this.m_RnmInput == value) return;
                this.m_RnmInput = value;
                OnPropertyChanged(nameof(RnmInput));
            }
        }

        public AddRnmPopUpContext() : base()
        {
        }
        protected override void InitInputs()
        {
            this.RnmInput = new RnmInput { Title = "РНМ" };
            this.RnmInput.AllowEmptyInput = false;
        }

        protected override void InitBaseValidatingRules()
        {
            // Registers the instance built in InitInputs, so InitInputs must run first or a null
            // input would be passed here.
            this.Validator.AddNotEmptyInputCheck(this.RnmInput);
        }

        public ActionCommand CancelCommand => new ActionCommand(Cancel);
        private void Cancel()
        {
            App.HidePopUp();
        }

        public ActionCommand SetCommand => new ActionCommand(Add);
        private void Add()
        {
            App.Context.SelectedKkt.KktRegNumber = this.RnmInput.TypedData;
            App.HidePopUp();
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
