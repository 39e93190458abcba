/*
 * One part of a payment: a combo input for its payment type and a MoneyInput for its amount. The
 * constructor fills the combo with one entry per value in Helpers.AllPaymentTypes and selects the
 * entry equal to the given type. SelectedType reads the choice back, giving UnKnown when nothing
 * is selected. Through IStringTag the amount is given in minor units, and Number gives a number
 * for each type, 0 for UnKnown.
 */
using Brivevex.Core.Kkt;
using Brivevex.Wpf.Converters;
using Brivevex.Wpf.ViewModel;
using System;
using System.Diagnostics;
using System.Text;

namespace Brivevex.Wpf.Types
{
    [DebuggerDisplay("{DebugDisplay()}")]
    public class PartialSumm : ViewModelBase, IStringTag
    {
        #region Private

        private static readonly PaymentTypeDisplayNameConverter PaymentTypeDisplayNameConverter = new PaymentTypeDisplayNameConverter();

        private ComboBoxInputData m_Type;
        private MoneyInput m_Value = new MoneyInput();
        #endregion

        #region Constructors

        public PartialSumm(PaymentType type)
        {
            m_Type = new ComboBoxInputData { Title = "Тип оплаты" };
            m_Type.ValuesCollection = new ComboBoxBoolParamsCollection();
            int index = 0;
            foreach (var i in Helpers.AllPaymentTypes)
            {
                m_Type.ValuesCollection.Add(new ComboBoxBoolValueParam() { Title = PaymentTypeDisplayNameConverter.Convert(i), Value = i });
                // If the given type is not in the list, no index is set here and the combo keeps
                // its own default selection.
                if (i == type)
                {
                    m_Type.ValuesCollection.SelectedIndex = index;
                }
                index++;
            }
        }
        #endregion

        #region Properties

        public MoneyInput Value
        {
            get => m_Value;
            set
            {
                if (m_Value == value) return;
                m_Value = value;
                OnPropertyChanged(nameof(Value));
            }
        }

        public ComboBoxInputData Type
        {
            get => m_Type;
            set
            {
                if (m_Type == value) return;
                m_Type = value;
                OnPropertyChanged(nameof(Type));
            }
        }

        public bool IsTypeEditable
        {
            // Without a combo, the type reads as not editable and the setter does nothing.
            get => m_Type?.IsEditable ?? false;
            set
            {
                if (m_Type != null)
                {
                    m_Type.IsEditable = value;
                }
            }
        }

        public PaymentType SelectedType => Type.TryGetSelectedStruct<PaymentType>() ?? PaymentType.UnKnown;
        #endregion

        #region IStringTag

        string IStringTag.Value
        {
            // The getter returns minor units from MoneyInput, so "12,5" gives "1250"; the setter
            // stores the text unchanged as Data.
            get { return Value.AsLong().ToString(); }
            set
            {
                Value.Data = value;
            }
        }
        #endregion

        public int Number
        {
            get
            {
                switch (SelectedType)
                {
                    case PaymentType.Cash:
                        return 1031;
                    case PaymentType.Cashless:
                        return 1081;
                    case PaymentType.PrePayment:
                        return 1215;
                    case PaymentType.PostPayment:
                        return 1216;
                    case PaymentType.IncomingPayment:
                        return 1217;
                    case PaymentType.UnKnown:
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// The debugger shows this through the DebuggerDisplay attribute; a missing amount shows as
        /// NULL.
        /// </summary>
        private string DebugDisplay()
        {
            return $"{SelectedType} : {(Value == null ? "NULL" : Value.TypedData)}";
        }
    }
}
