/*
 * Drives a two-tab page that sends a CloseFnCommand to the KKT selected in App.Context and shows
 * the outcome. The constructor creates that command disabled, builds the input fields and listens
 * to the cashier combobox. Choosing a cashier sets SelectedCashier, which enables the command and
 * copies the cashier's INN into CashierInn. CloseFn clears old results and switches to tab 1. It
 * sends a request filled from the cashier, and on success it fills ResultsData from the response
 * and the KKT's last registration data. On any failure it logs, shows an error and returns to tab
 * 0. Dispose detaches the combobox handler.
 */
using Brivevex.Core.Kkt;
using Brivevex.Core.Kkt.Commands;
using Brivevex.Core.Kkt.ENUMS;
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Types;
using Brivevex.Wpf.Windows;
using NLog;
using System;
using System.ComponentModel;
using System.Windows;

namespace Brivevex.Wpf.ViewModel
{
    public class CloseFnPageViewModel : ViewModelBase, IDisposable
    {
        private static ILogger Logger = LogManager.GetLogger("CloseFnPageViewModel");
        #region FISKAL DATA
        private readonly CloseFnRequestData m_CloseFnRequestData = new CloseFnRequestData();
        #endregion FISKAL DATA

        private StringInputParamsCollection m_AllIncomingParamnsCollection = new StringInputParamsCollection();

        private CashiersComboboxInput m_Cashiers;
        public CashiersComboboxInput Cashiers
        {
            get { return m_Cashiers; }
            set
            {
                if (this.m_Cashiers == value) return;
                this.m_Cashiers = value;
                this.OnPropertyChanged(nameof(Cashiers));
            }
        }

        private INN_Input m_CashierInn;
        public INN_Input CashierInn
        {
            get { return m_CashierInn; }
            set
            {
                if (this.m_CashierInn == value) return;
                this.m_CashierInn = value;
                this.OnPropertyChanged(nameof(CashierInn));
            }
        }

        private CashierInfo m_SelectedCashier;
        public CashierInfo SelectedCashier
        {
            get => this.m_SelectedCashier;
            set
            {
                if (this.m_SelectedCashier == value) return;
                this.m_SelectedCashier = value;
                // The constructor creates the command before InitInputs runs, so the command
                // exists here during setup. It stays disabled while the cashier is null or IsEmpty
                // reports true.
                if (this.CloseFnCommand != null)
                {
                    this.CloseFnCommand.Executable = value != null && !value.IsEmpty();
                }
                // Keeps CashierInn in step with the selection; clearing the selection sets its
                // Data to null.
                if (this.CashierInn != null)
                {
                    this.CashierInn.Data = value?.INN;
                }
                this.OnPropertyChanged(nameof(SelectedCashier));
            }
        }

        #region ADDRESS
        private StringInputParam m_Address;
        public StringInputParam Address
        {
            get => this.m_Address;
            set
            {
                if (this.m_Address == value) return;
                this.m_Address = value;
                this.OnPropertyChanged(nameof(Address));
            }
        }

        private StringInputParam m_Place;
        public StringInputParam Place
        {
            get => this.m_Place;
            set
            {
                if (this.m_Place == value) return;
                this.m_Place = value;
                this.OnPropertyChanged(nameof(Place));
            }
        }
        #endregion ADDRESS

        #region USERINFO
        private StringInputParam m_UserName;
        public StringInputParam UserName
        {
            get => this.m_UserName;
            set
            {
                if (this.m_UserName == value) return;
                this.m_UserName = value;
                this.OnPropertyChanged(nameof(UserName));
            }
        }

        private INN_Input m_UserInn;
        public INN_Input UserInn
        {
            get => this.m_UserInn;
            set
            {
                if (this.m_UserInn == value) return;
                this.m_UserInn = value;
                this.OnPropertyChanged(nameof(UserInn));
            }
        }
        #endregion USERINFO

        private string m_OrgName;
        public string OrgName
        {
            get => this.m_OrgName;
            set
            {
                if (this.m_OrgName == value) return;
                this.m_OrgName = value;
                this.OnPropertyChanged(nameof(OrgName));
            }
        }

        private ReceiptControlData m_ResultsData = new ReceiptControlData();
        public ReceiptControlData ResultsData
        {
            get => this.m_ResultsData;
            set
            {
                if (this.m_ResultsData == value) return;
                this.m_ResultsData = value;
                this.OnPropertyChanged("ResultsData");
            }
        }

        private int m_SelectedTabIndex;
        public int SelectedTabIndex
        {
            get => this.m_SelectedTabIndex;
            set
            {
                if (this.m_SelectedTabIndex == value) return;
                this.m_SelectedTabIndex = value;
                this.OnPropertyChanged(nameof(SelectedTabIndex));
            }
        }


        public ActionCommand AddCashierCommand => new ActionCommand(AddCashier);
        private void AddCashier()
        {
            App.ShowPopUp(new EditCashierContext(Cashiers));
        }
        /// <summary>
        /// Executable is switched only by the SelectedCashier setter, so the command runs only
        /// while a non-empty cashier is selected.
        /// </summary>
        public ActionCommand CloseFnCommand { get; private set; }
        private void CloseFn()
        {
            try
            {
                // Old results are cleared and the result tab is shown before the command runs, so
                // a failure never leaves earlier values on screen.
                this.m_ResultsData.Clear();
                SelectedTabIndex = 1; //Переключаемся на страницу результата

                var kkt = App.Context.SelectedKkt;
                var command = new CloseFnCommand(kkt.KktHost);
                // A fresh request is built on every call and filled from SelectedCashier by
                // TagHelper.MapTags.
                var data = new CloseFnRequestData();
                TagHelper.MapTags(SelectedCashier, data);

                // Runs synchronously, so the calling thread waits for the KKT reply.
                var responseJson = command.Execute(data);
                if (responseJson.IsOK)
                {
                    // If the KKT has no registration info or last response, Address, Place,
                    // OrgInn, OFD and FnRegNumber stay null while the other results are still
                    // filled.
                    var registrationInfoData = kkt?.RegistrationInfo?.LastRegistrationResponse;
                    m_ResultsData.FD_ID = responseJson.DATA.FD_ID;
                    // The registration date is the local clock at the moment the reply is handled,
                    // not a value taken from the response.
                    m_ResultsData.RegDate = DateTime.Now;

                    m_ResultsData.Address = registrationInfoData?._1009;
                    m_ResultsData.Place = registrationInfoData?._1187;

                    // SelectedCashier is not null-checked here, because the command is enabled
                    // only while one is selected.
                    m_ResultsData.CashierName = SelectedCashier.FIO;
                    m_ResultsData.KktRegNumber = kkt.KktRegNumber;
                    m_ResultsData.FnRegNumber = kkt.LastResponse?.FN_SERIAL;
                    m_ResultsData.OrgInn = registrationInfoData?._1018;
                    m_ResultsData.OFD = registrationInfoData?._1046;
                    m_ResultsData.FPD = responseJson.DATA.FPD;
                }
                else
                {
                    // A non-OK reply is turned into an exception whose message is RESULT, so it
                    // follows the same log-and-report path as transport errors.
                    throw new InvalidOperationException(responseJson.RESULT);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "CloseFnCommand error");
                App.ShowErrorMessage($"Не удалось закрыть ФН.\r\nПожалуйста, повторите попытку и проверьте корректность вводимых данных", "Ошибка");
                // Returning to tab 0 lets the user correct the inputs and retry.
                SelectedTabIndex = 0; //Переключаемся назад на страницу ввода. в ней переустановятся поля
            }
        }


        /// <summary>
        /// Settable by the page's host; nothing in this class assigns it.
        /// </summary>
        public ActionCommand PreviosPageAction { get; set; }




        public CloseFnPageViewModel()
        {
            // The command must exist before InitInputs, because the SelectedCashier setter it
            // triggers updates Executable.
            this.CloseFnCommand = new ActionCommand(CloseFn) { Executable = false };

            InitInputs();

            // The field already defaults to 0, so this assignment changes nothing and raises no
            // notification.
            SelectedTabIndex = 0;
        }

        #region InitParams
        private void InitInputs()
        {
            CashierInn = new INN_Input()
            {
                Title = "ИНН кассира"
            };

            Cashiers = new CashiersComboboxInput()
            {
                Title = "Кассир"
            };
            // Subscribes before reading the current selection so later combobox changes are picked
            // up. A cashier that is already selected raises no change event, so it is copied over
            // explicitly below.
            SubscribeCashiers(Cashiers, true);
            if (Cashiers.SelectedCashier != null)
            {
                SelectedCashier = Cashiers.SelectedCashier;
            }
            Address = new StringInputParam()
            {
                Title = "Адрес расчетов",
            };

            Place = new StringInputParam()
            {
                Title = "Место расчетов",
            };

            UserName = new StringInputParam()
            {
                Title = "Имя пользователя"
            };

            UserInn = new INN_Input()
            {
                Title = "ИНН пользователя"
            };

        }

        /// <summary>
        /// A null combobox is ignored. The same handler is added or removed, so a matching
        /// unsubscribe needs the same instance.
        /// </summary>
        private void SubscribeCashiers(CashiersComboboxInput cashiers, bool subscribe)
        {
            if (cashiers == null)
            {
                return;
            }
            if (subscribe)
            {
                cashiers.PropertyChanged += Cashiers_PropertyChanged;
            }
            else
            {
                cashiers.PropertyChanged -= Cashiers_PropertyChanged;
            }

        }

        private void Cashiers_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Reacts only to changes of SelectedValue; nameof yields just "SelectedValue".
            if (e.PropertyName == nameof(Cashiers.SelectedValue))
            {
                if (sender is CashiersComboboxInput cash)
                {
                    // The "as" cast gives null for a value that is not a CashierInfo, which clears
                    // the selection and disables CloseFnCommand.
                    SelectedCashier = cash.SelectedValue.Value as CashierInfo;
                }
            }
        }
        /// <summary>
        /// Detaches from the combobox so it no longer holds a reference to this view model through
        /// its event.
        /// </summary>
        public void Dispose()
        {
            SubscribeCashiers(Cashiers, false);
        }
        #endregion InitParams
    }
}
