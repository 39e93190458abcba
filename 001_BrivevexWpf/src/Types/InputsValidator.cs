/*
 * Validator that also relays the DataChanged event of every InputParamData it tracks through
 * OnInputDataChanged. Subscription happens when an item is first added and is undone when it is
 * removed. Items that are not InputParamData are still validated but their changes are never
 * relayed.
 */
using System;
using System.ComponentModel;
using Brivevex.Wpf.ViewModel;

namespace Brivevex.Wpf.Types
{
    public class InputsValidator : Validator
    {
        public event Action<InputParamData> OnInputDataChanged;
        protected override void OnItemAdded(INotifyPropertyChanged item)
        {
            base.OnItemAdded(item);
            this.SubscribeInputDataChanged(item as InputParamData, true);
        }

        protected override void OnItemRemoved(INotifyPropertyChanged item)
        {
            base.OnItemRemoved(item);
            this.SubscribeInputDataChanged(item as InputParamData, false);
        }

        private void SubscribeInputDataChanged(InputParamData input, bool subscribe)
        {
            if (input == null) return;
            if (subscribe)
            {
                input.DataChanged += Input_DataChanged;
            }
            else
            {
                input.DataChanged -= Input_DataChanged;
            }
        }

        /// <summary>
        /// Raised for every data change, whether or not the validation result changed.
        /// </summary>
        private void Input_DataChanged(InputParamData input)
        {
            this.OnInputDataChanged?.Invoke(input);
        }
    }
}
