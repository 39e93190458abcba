/*
 * Drives the popup that opens or closes a shift on the selected device. The constructor builds
 * ActionCommand disabled, loads cashier entries bound back to SelectedCashier, and sets the title
 * and button text for the action type. Ticking a cashier sets SelectedCashier, which enables
 * ActionCommand and copies the INN into CashierInn. Action sends the open or close command to the
 * selected device's host. On success it updates the device's shift status and last document
 * number, and then the popup hides.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Brivevex.Wpf;
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Types;
using Brivevex.Wpf.View.Pages;
using NLog;
using Brivevex.Core.Kkt.Commands.OpenShift;
using Brivevex.Core.Kkt;

namespace Brivevex.Wpf.Types
{
    public class ShiftActionContext : PopUpContextBase
    {
        private static NLog.ILogger Logger = LogManager.GetLogger("ShiftActionContext");

        private INN_Input m_CashierInn = new INN_Input() { Title = "ИНН" };
        private ComboBoxInputData m_Cashiers = new ComboBoxInputData() { Title = "Кассир" };

        private readonly ActionType m_AType;
        private KktView m_PreviosPage;
        public enum ActionType
        {
            Open,
            Close,
        }
        /// <summary>
        /// ActionCommand must exist before LoadCashiers, because selecting the current cashier
        /// there sets SelectedCashier, and that setter enables the command.
        /// </summary>
        public ShiftActionContext(KktView view, ActionType type)
            : base(false)
        {
            ActionCommand = new ActionCommand(Action, true) { Executable = false };
            m_AType = type;
            LoadCashiers();
            HandleType(type);

            m_PreviosPage = view;
            // The navigation hides this popup and shows the cashier list. When the return callback
            // receives false, it reloads the cashiers and shows this same popup again.
            AddCashierCommand = view.CreateNavigationAction(() => { App.HidePopUp(); return BusinessActions.ViewCashiers(view); }, e => { if (!e) { LoadCashiers(); App.ShowPopUp(this); } return view; });
        }

        /// <summary>
        /// Builds a new command on every read.
        /// </summary>
        public ActionCommand CancelCommand { get { return new ActionCommand(Cancel, true); } }
        private void Cancel() { App.HidePopUp(); }
        public ActionCommand ActionCommand { get; private set; }
        private void Action()
        {
            // Stored as the app's current cashier before either command runs, even if the command
            // then fails.
            App.Context.CurrentCashier = SelectedCashier;
            switch (m_AType)
            {
                case ActionType.Open:
                    var command = new Brivevex.Core.Kkt.Commands.OpenShift.OpenShiftCommand(App.Context.SelectedKkt.KktHost);
                    var data = new OpenShiftRequestData();
                    var reg = App.Context.SelectedKkt?.RegistrationInfo?.LastRegistrationResponse;
                    if (reg != null)
                    {
                        // Registration tags are mapped first and the cashier's tags after, both
                        // onto the same request.
                        TagHelper.MapTags(reg, data);
                    }
                    if (SelectedCashier != null)
                    {
                        TagHelper.MapTags(SelectedCashier, data);
                    }
                    var response = command.Execute(data);

                    if (response.IsOK)
                    {
                        App.Context.SelectedKkt.ShiftStatus = ShiftStatus.Open;
                        // FD_ID from the reply is kept only if it parses as an int; for example,
                        // "125" gives LastDocId 125. Otherwise the last id stays as it was.
                        if (int.TryParse(response?.DATA?.FD_ID, out var fdId))
                        {
                            App.Context.SelectedKkt.LastDocId = fdId;
                        }
                    }
                    break;
                case ActionType.Close:
                    var closeShiftData = new Core.Kkt.Commands.CloseShiftRequestData();
                    // The close request is stamped with the current local time, converted by
                    // ToUnixTime.
                    closeShiftData._1012 = Core.Global.ToUnixTime(DateTime.Now);
                    var closeShiftResponse = new Core.Kkt.Commands.CloseShiftCommand(App.Context.SelectedKkt.KktHost)
                        .Execute(closeShiftData);
                    if (closeShiftResponse.IsOK)
                    {
                        App.Context.SelectedKkt.ShiftStatus = ShiftStatus.Closed;
                        if (int.TryParse(closeShiftResponse?.DATA?.FD_ID, out var fdId))
                        {
                            App.Context.SelectedKkt.LastDocId = fdId;
                        }
                    }
                    break;
                default:
                    // Not reached for the two known values, because the constructor's HandleType
                    // rejects any other value first.
                    throw new NotImplementedException($"Shift action type: '{m_AType}'");
            }
            // Runs whether or not the reply was OK; an exception from Execute leaves the popup
            // open.
            App.HidePopUp();
        }
        //Действия
        public ActionCommand AddCashierCommand
        {
            get { return m_AddCashierCommand; }
            set
            {
                if (m_AddCashierCommand == value)
                    return;
                m_AddCashierCommand = value;
                OnPropertyChanged("AddCashierCommand");
            }
        }
        private ActionCommand m_AddCashierCommand;
        //Заголовок
        public string Title
        {
            get { return m_Title; }
            set
            {
                if (m_Title == value)
                    return;
                m_Title = value;
                OnPropertyChanged("Title");
            }
        }
        private string m_Title;

        public CashierInfo SelectedCashier
        {
            get { return m_SelectedCashier; }
            set
            {
                if (m_SelectedCashier == value)
                    return;
                // Any change, including a change to null, enables the action.
                ActionCommand.Executable = true;
                m_SelectedCashier = value;
                // Passes the cashier's INN, or null when there is no cashier, to the INN input.
                CashierInn.Data = value?.INN;
                OnPropertyChanged("SelectedCashier");
            }
        }
        private CashierInfo m_SelectedCashier;

        public INN_Input CashierInn
        {
            get { return m_CashierInn; }
            set
            {
                if (m_CashierInn == value)
                    return;
                m_CashierInn = value;
                OnPropertyChanged("CashierInn");
            }
        }

        // Описание действия на кнопки
        public string ActionButtonContent
        {
            get { return m_ActionButtonContent; }
            set
            {
                if (m_ActionButtonContent == value)
                    return;
                m_ActionButtonContent = value;
                OnPropertyChanged("ActionButtonContent");
            }
        }
        private string m_ActionButtonContent;

        public ComboBoxInputData Cashiers
        {
            get { return m_Cashiers; }
            set
            {
                if (m_Cashiers == value)
                    return;
                m_Cashiers = value;
                OnPropertyChanged("Cashiers");
            }
        }

        private void HandleType(ActionType type)
        {
            switch (type)
            {
                case ActionType.Open:
                    {
                        Title = "Открытие смены";
                        ActionButtonContent = "Открыть смену";
                    } break;
                case ActionType.Close:
                    {
                        Title = "Закрытие смены";
                        ActionButtonContent = "Закрыть смену";
                    }break;
                default:
                    throw new NotImplementedException($"UnKnown shift action type: '{type}'");
            }
        }
        private void LoadCashiers()
        {
            try
            {
                // A missing file result or a missing items list becomes an empty array. With no
                // cashiers, the previous entries remain in the combo box.
                var collection = CashiersCollectionFile.Load()?.Items;
                collection = collection ?? Array.Empty<CashierInfo>();
                if (collection.Any())
                {
                    var dataCollection = new ComboBoxBoolParamsCollection();
                    // The new collection is attached before it is filled, so entries added below
                    // already belong to the combo box.
                    m_Cashiers.ValuesCollection = dataCollection;
                    int num = 0;
                    var current = App.Context.CurrentCashier;
                    foreach (var item in collection)
                    {
                        // Each entry is bound to this context's SelectedCashier, so ticking it
                        // writes the cashier there.
                        dataCollection.Add(new ComboBoxBoolValueParam(this, nameof(SelectedCashier))
                        {
                            Title = item.FIO,
                            Value = item,
                        });
                        if (current != null)
                        {
                            if (current.Equals(item))
                            {
                                // Setting the index ticks the entry, which already writes
                                // SelectedCashier through the binding; the next line then hits the
                                // equality guard. If several items equal the current cashier, the
                                // last one ends up selected.
                                dataCollection.SelectedIndex = num;
                                SelectedCashier = item;
                            }
                        }
                        num++;
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed, so the popup still opens, possibly with a
                // partly filled list.
                Logger.Error(e, $"{nameof(LoadCashiers)} exception on {nameof(ShiftActionContext)}.{m_AType}");
            }
        }
    }
}
