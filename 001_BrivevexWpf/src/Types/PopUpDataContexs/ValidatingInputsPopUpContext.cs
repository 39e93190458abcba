/*
 * Base data context for pop-ups with validated inputs. It creates an InputsValidator and mirrors
 * that validator's IsValid into the bindable IsBaseInputsValid. The constructor builds inputs,
 * subscribes, adds rules and then copies the current validity. Dispose unhooks and disposes the
 * validator.
 */
using System;
using System.ComponentModel;

namespace Brivevex.Wpf.Types.PopUpDataContexs
{
    public abstract class ValidatingInputsPopUpContext : PopUpContextBase, IDisposable
    {
        private readonly InputsValidator m_InputsValidator = new InputsValidator();

        bool m_IsBaseInputsValid;



        public InputsValidator Validator { get { return m_InputsValidator; } }

        public bool IsBaseInputsValid
        {
            get { return m_IsBaseInputsValid; }
            set
            {
                if (m_IsBaseInputsValid == value)
                    return;

                m_IsBaseInputsValid = value;
                this.OnPropertyChanged("IsBaseInputsValid");
            }
        }

        /// <summary>
        /// InitInputs and InitBaseValidatingRules run here, before any derived constructor body;
        /// derived field initializers have already run by then. Inputs are built before subscribing
        /// and rules after it, so rule changes already reach IsBaseInputsValid.
        /// </summary>
        public ValidatingInputsPopUpContext() : base(false)
        {
            InitInputs();
            SubscribeValidator(Validator, true);

            InitBaseValidatingRules();

            // Copies the current validity, so the flag is correct even if adding rules raised no
            // IsValid change.
            IsBaseInputsValid = this.Validator.IsValid;
        }

        private void SubscribeValidator(Validator validator, bool subscribe)
        {
            if (validator == null)
                return;

            if (subscribe)
                validator.PropertyChanged += Validator_PropertyChanged;
            else
                validator.PropertyChanged -= Validator_PropertyChanged;
        }

        private void Validator_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var validator = sender as Validator;
            if (validator != null)
            {
                // Only IsValid changes are mirrored; other properties of the validator are
                // ignored.
                switch(e.PropertyName)
                {
                    case nameof(Validator.IsValid):
                        IsBaseInputsValid = validator.IsValid;
                        break;
                }
            }
        }

        protected abstract void InitInputs();
        protected abstract void InitBaseValidatingRules();

        /// <summary>
        /// Errors while unhooking or disposing are swallowed, so Dispose never throws.
        /// </summary>
        public virtual void Dispose()
        {
            try
            {
                SubscribeValidator(m_InputsValidator, false);
                m_InputsValidator.Dispose();
            }
            catch { }
        }
    }
}
