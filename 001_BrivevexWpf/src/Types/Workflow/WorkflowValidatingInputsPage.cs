/*
 * Workflow page base with a built-in Validator whose IsValid is mirrored into the bindable
 * IsBaseInputsValid. Derived pages build their inputs and rules in the constructor through two
 * abstract hooks. Dispose unhooks and disposes the validator before running the base dispose.
 */
using System.ComponentModel;
using System.Windows;

namespace Brivevex.Wpf.Types.Workflow
{
    public abstract class WorkflowValidatingInputsPage : WorkflowPage
    {
        private readonly Validator m_InputsValidator = new Validator();
        /// <summary>
        /// Defaults to false.
        /// </summary>
        public static readonly DependencyProperty IsBaseInputsValidProperty = DependencyProperty.Register(nameof(IsBaseInputsValid), typeof(bool), typeof(WorkflowValidatingInputsPage), new PropertyMetadata(false));

        public Validator Validator { get { return m_InputsValidator; } }

        public bool IsBaseInputsValid
        {
            get { return (bool)GetValue(IsBaseInputsValidProperty); }
            set { SetValue(IsBaseInputsValidProperty, value); }
        }

        /// <summary>
        /// The hooks run before any derived constructor body. IsBaseInputsValid is not copied here,
        /// so it stays false until the validator raises an IsValid change.
        /// </summary>
        public WorkflowValidatingInputsPage()
        {
            InitInputs();
            SubscribeValidator(Validator, true);

            InitBaseValidatingRules();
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
                // Only IsValid changes are mirrored; other validator properties are ignored.
                switch (e.PropertyName)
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
        /// Errors while releasing the validator are swallowed, so the base dispose always runs.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                SubscribeValidator(m_InputsValidator, false);
                m_InputsValidator.Dispose();
            }
            catch { }

            base.Dispose();
        }
    }
}
