/*
 * A popup for choosing a cashier. Changes of the cashiers combo's SelectedValue flow into
 * SelectedCashier. Its setter enables the select command only for a non-empty cashier and copies
 * the cashier's INN into the INN input. Select and Cancel set HasSelected and hide the popup, so
 * the caller reads HasSelected and SelectedCashier afterwards. The combo subscription is made in
 * InitInputs and removed in Dispose.
 */
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Types.PopUpDataContexs;
using System.ComponentModel;
using System.Windows;

namespace Brivevex.Wpf.Types
{
    public class SelectCashierPopUp : ValidatingInputsPopUpContext
    {
        public bool HasSelected { get; private set; }

        private CashierInfo m_SelectedCashier;
        #region SelectedCashier
        public CashierInfo SelectedCashier
        {
            get => m_SelectedCashier;
            set
            {
                if (m_SelectedCashier == value) return;
                m_SelectedCashier = value;
                // The null checks cover a call made before InitInputs has created the command and
                // the INN input.
                if (SelectCommand != null)
                {
                    SelectCommand.Executable = value != null && !value.IsEmpty();
                }

                if (CashierInn != null)
                {
                    // A null cashier clears the INN field.
                    CashierInn.Data = value?.INN;
                }
                OnPropertyChanged(nameof(SelectedCashier));
            }
        }
        #endregion

        private CashiersComboboxInput m_Cashiers;
        #region Cashiers
        public CashiersComboboxInput Cashiers
        {
            get => m_Cashiers;
            set
            {
                if (m_Cashiers == value) return;
                m_Cashiers = value;
                OnPropertyChanged(nameof(Cashiers));
            }
        }
        #endregion

        private INN_Input m_CashierInn;

        public INN_Input CashierInn
        {
            get => m_CashierInn;
            set
            {
                if (m_CashierInn == value) return;
                m_CashierInn = value;
                OnPropertyChanged(nameof(CashierInn));
            }
        }

        #region SelectCommand
        public ActionCommand SelectCommand { get; private set; }

        private void Select()
        {
            HasSelected = true;
            App.HidePopUp();
        }
        #endregion

        #region CancelCommand

        /// <summary>
        /// Each read of the property builds a new command.
        /// </summary>
        public ActionCommand CancelCommand => new ActionCommand(Cancel, true);

        private void Cancel()
        {
            HasSelected = false;
            App.HidePopUp();
        }
        #endregion

        public SelectCashierPopUp() : base()
        {

        }

        /// <summary>
        /// Runs from the base constructor, so the inputs exist before any handler fires. The
        /// initial selection is copied because the change event has already passed. The select
        /// command is made once here, and stays off until a cashier is selected.
        /// </summary>
        protected override void InitInputs()
        {
            SelectCommand = new ActionCommand(Select, false);
            CashierInn = new INN_Input { Title = "ИНН кассира" };
            Cashiers = new CashiersComboboxInput { Title = "Кассир" };

            SubscribeCashiers(Cashiers, true);
            if (Cashiers.SelectedCashier != null)
            {
                SelectedCashier = Cashiers.SelectedCashier;
            }
        }

        private void SubscribeCashiers(CashiersComboboxInput cashiers, bool subscribe)
        {
            if (cashiers == null) return;
            if (subscribe)
            {
                cashiers.PropertyChanged += Cashiers_PropertyChanged;
            }
            else
            {
                cashiers.PropertyChanged -= Cashiers_PropertyChanged;
            }
        }

        private void Cashiers_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName==nameof(Cashiers.SelectedValue))
            {
                var cash = sender as CashiersComboboxInput;
                if(cash != null)
                {
                    // A selected value that is not a CashierInfo becomes null, which disables
                    // Select and clears the INN.
                    SelectedCashier = cash.SelectedValue.Value as CashierInfo;
                }
            }
        }

        protected override void InitBaseValidatingRules()
        {
        }

        public override void Dispose()
        {
            // Unsubscribes before the base disposal, so the combo no longer calls back into this
            // popup.
            SubscribeCashiers(Cashiers, false);
            base.Dispose();
        }
    }
}
