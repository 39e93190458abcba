/*
 * Backs the pop-up for adding a new cashier or editing an existing one, working against a shared
 * IEditingCollection of cashiers. InitInputs creates the FIO and INN inputs.
 * InitBaseValidatingRules makes both required and subscribes to the validator's data-change event
 * to flag duplicates. Add writes the entered values into the collection and calls SaveChanges. The
 * constructors only choose the mode, the submit caption and, for editing, the cashier whose values
 * are loaded into the inputs.
 */
using System.Linq;
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Types.PopUpDataContexs;

namespace Brivevex.Wpf.Types
{
    public class EditCashierContext : ValidatingInputsPopUpContext
    {
        /// <summary>
        /// Shared with the caller: Add appends to its Collection, and SaveChanges lets the owner
        /// apply the change, as CashiersComboboxInput does.
        /// </summary>
        private readonly IEditingCollection<CashierInfo> m_Cashiers;
        /// <summary>
        /// Null in add mode. In edit mode, it is the instance whose fields Add overwrites and which
        /// the duplicate check ignores.
        /// </summary>
        private CashierInfo m_EditingCashier;

        private readonly WindowState m_state;
        private StringInputParam m_FIO;
        private INN_Input m_INN;
        private string m_SubmitText;
        private bool m_IsCashierExists;

        public WindowState State => this.m_state;
        public StringInputParam FIO
        {
            get => this.m_FIO;
            set
            {
                if (this.m_FIO == value) return;
                this.m_FIO = value;
                OnPropertyChanged(nameof(FIO));
            }
        }

        public INN_Input INN
        {
            get => this.m_INN;
            set
            {
                if (this.m_INN == value) return;
                this.m_INN = value;
                OnPropertyChanged(nameof(INN));
            }
        }

        public string SubmitText
        {
            get => this.m_SubmitText;
            set
            {
                if (this.m_SubmitText == value) return;
                this.m_SubmitText = value;
                OnPropertyChanged(nameof(SubmitText));
            }
        }

        public bool IsCashierExists
        {
            get => this.m_IsCashierExists;
            set
            {
                if (this.m_IsCashierExists == value)
                {
                    return;
                }
                this.m_IsCashierExists = value;
                OnPropertyChanged(nameof(IsCashierExists));
            }
        }

        /// <summary>
        /// Set by Add to the created or edited cashier, and stays null if the pop-up is cancelled
        /// or no collection is available.
        /// </summary>
        public CashierInfo SubmitedCashier { get; private set; }
        public ActionCommand CancelCommand => new ActionCommand(Cancel);
        private void Cancel()
        {
            App.HidePopUp();
        }

        public ActionCommand AddCommand => new ActionCommand(Add);
        private void Add()
        {
            if (m_Cashiers?.Collection != null)
            {
                // Looks up the edited cashier with ==, and when nothing matches, as in add mode, a
                // new CashierInfo is created and appended.
                CashierInfo cashier = m_Cashiers.Collection.FirstOrDefault(c => c == m_EditingCashier);
                bool isNew = false;
                if (cashier == null)
                {
                    cashier = new CashierInfo();
                    isNew = true;
                }
                cashier.INN = this.m_INN.TypedData;
                cashier.FIO = this.m_FIO.TypedData;
                if (isNew)
                {
                    m_Cashiers.Collection.Add(cashier);
                }
                // Called after the values are written so the owner sees the final state;
                // CashiersComboboxInput adds and selects new entries at this point.
                this.m_Cashiers.SaveChanges();
                this.SubmitedCashier = cashier;
            }
            App.HidePopUp();
        }

        /// <summary>
        /// Конструктор добавления кассира
        /// </summary>
        public EditCashierContext() : this(CashiersCollectionFile.Load())
        {
        }

        public EditCashierContext(IEditingCollection<CashierInfo> cashiers)
        {
            this.m_state = WindowState.Add;
            this.m_Cashiers = cashiers;
            this.m_SubmitText = "Добавить";
        }


        /// <summary>
        /// Конструктор редактирования параметров кассира
        /// </summary>
        /// <param name="cashiers"></param>
        /// <param name="cashier"></param>
        public EditCashierContext(IEditingCollection<CashierInfo> cashiers, CashierInfo cashier)
        {
            this.m_EditingCashier = cashier;
            this.m_Cashiers = cashiers;
            this.m_state = WindowState.Edit;
            this.m_INN.Data = cashier?.INN;
            this.m_FIO.Data = cashier?.FIO;
            this.m_SubmitText = "Сохранить";
        }

        protected override void InitInputs()
        {
            this.FIO = new StringInputParam { Title = "ФИО кассира" };
            this.FIO.AllowEmptyInput = false;
            this.INN = new INN_Input { Title = "ИНН кассира" };
        }

        protected override void InitBaseValidatingRules()
        {
            this.Validator.AddNotEmptyInputCheck(FIO);
            this.Validator.AddNotEmptyInputCheck(INN);
            SubscribeValidator(true);
        }

        private void SubscribeValidator(bool subscribe)
        {
            if (subscribe)
            {
                this.Validator.OnInputDataChanged += Validator_OnInputDataChanged;
            }
            else
            {
                this.Validator.OnInputDataChanged -= Validator_OnInputDataChanged;
            }
        }

        private void Validator_OnInputDataChanged(InputParamData input)
        {
            // Runs only while both required inputs pass; otherwise IsCashierExists keeps its last
            // value. Example: while editing cashier A, another entry B with the same INN and FIO
            // as the typed values sets the flag, while A itself is excluded.
            if(IsBaseInputsValid)
            this.IsCashierExists = this.m_Cashiers.Collection.Any(c => c != m_EditingCashier && c.INN == m_INN.TypedData && c.FIO == FIO.TypedData);
        }

        public override void Dispose()
        {
            // Unsubscribes first, while the Validator still exists.
            SubscribeValidator(false);
            base.Dispose();
        }
    }

}
