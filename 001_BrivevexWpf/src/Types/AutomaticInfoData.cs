/*
 * View-model holder for three inputs: a flag, a number and an address string. Each raises
 * PropertyChanged only when a different instance is assigned.
 */
using System.Windows;
using Brivevex.Wpf.ViewModel;
using Brivevex.Core.Constants;

namespace Brivevex.Wpf.Types
{
	[System.Diagnostics.DebuggerDisplay("{DebugDisplay()}")]
    public class AutomaticInfoData : ViewModelBase
    {
        private BoolInputParam m_CheckedInput;
        public BoolInputParam CheckedInput
        {
            get { return m_CheckedInput; }
            set
            {
                if (m_CheckedInput == value) { return; }
                m_CheckedInput = value;
                OnPropertyChanged(nameof(CheckedInput));
            }
        }

        private StringInputTagParam m_AutomaticNumber;
        public StringInputTagParam AutomaticNumber
        {
            get { return m_AutomaticNumber; }
            set
            {
                if (m_AutomaticNumber == value) { return; }
                m_AutomaticNumber = value;
                OnPropertyChanged(nameof(AutomaticNumber));
            }
        }

        private StringInputTagParam m_AutomaticAddress;
        public StringInputTagParam AutomaticAddress
        {
            get { return m_AutomaticAddress; }
            set
            {
                if (m_AutomaticAddress == value) { return; }
                m_AutomaticAddress = value;
                OnPropertyChanged(nameof(AutomaticAddress));
            }
        }

        /// <summary>
        /// Feeds the DebuggerDisplay attribute. Null-conditional access lets it show an empty slot
        /// for an unassigned input instead of throwing.
        /// </summary>
        private string DebugDisplay()
        {
            return $"Checked: {CheckedInput?.TypedData} | {AutomaticNumber?.TypedData} | {AutomaticAddress?.TypedData}";
        }
    }
}
