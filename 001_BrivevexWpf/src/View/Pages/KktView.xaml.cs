/*
 * Code-behind for the page that shows one selected cash register and drives its navigation
 * buttons. OnKktSelected moves the FN-state, registration-number and shift-status subscriptions
 * from the previous item's KktInfo to the new one. It then stores that info in
 * App.Context.SelectedKkt and hands the item to the KktViewViewModel. The three handlers set
 * visibility and enabled state of the registration, re-registration and receipt buttons in the
 * shared NavButtons list, using the event data or App.Context.SelectedKkt. They do nothing until
 * GetNavigationButtons has built that list, so it reapplies the state once after building it.
 */
using Brivevex.Core.Kkt;
using Brivevex.Core.Kkt.Commands;
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Controls;
using Brivevex.Wpf.Model;
using Brivevex.Wpf.Types;
using Brivevex.Wpf.Types.NavButtons;
using Brivevex.Wpf.Types.Workflow;
using Brivevex.Wpf.ViewModel;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Brivevex.Wpf.View.Pages
{
    /// <summary>
    /// Логика взаимодействия для KktView.xaml
    /// </summary>
    public partial class KktView : WorkflowPage, IKktContext
    {
        /// <summary>
        /// Item whose KktInfo currently has this page's handlers attached; kept so they can be
        /// detached on the next selection or in Dispose.
        /// </summary>
        private KktListItemModel m_selectedItem;

        /// <summary>
        /// Built once by GetNavigationButtons and null until then; the button-state handlers skip
        /// their work while it is null.
        /// </summary>
        public List<NavPanelButtonInfo> NavButtons { get; private set; }

        #region Commands

        /// <summary>
        /// Bound command that runs BusinessActions.CloseFn for this page through
        /// CreateNavigationAction; assigned in the constructor.
        /// </summary>
        public ActionCommand CloseFnCommand
        {
            get { return (ActionCommand)GetValue(CloseFnCommandProperty); }
            set { SetValue(CloseFnCommandProperty, value); }
        }
        public static readonly DependencyProperty CloseFnCommandProperty =
            DependencyProperty.Register("CloseFnCommand", typeof(ActionCommand), typeof(KktView), new PropertyMetadata(null));

        #endregion

        #region Public functional

        /// <summary>
        /// Returns the host from the view model, or null when DataContext is not a
        /// KktViewViewModel. The context is read-only, so setting it throws NotSupportedException.
        /// </summary>
        Core.KktHostInfo IKktContext.KktHost
        {
            get { return this.GetViewModel()?.KktHost; }
            set { throw new NotSupportedException(); }
        }

        #endregion

        #region Overrides

        public KktView()
        {
            InitializeComponent();

            CloseFnCommand = CreateNavigationAction(() => BusinessActions.CloseFn(this));
        }

        /// <summary>
        /// Switches the page to a newly selected list item, which may be null to clear the
        /// selection. If DataContext is not a KktViewViewModel it returns before touching anything,
        /// so the previous subscriptions stay in place.
        /// </summary>
        public void OnKktSelected(KktListItemModel selectedItem)
        {
            KktViewViewModel listViewModel = GetViewModel();
            if (listViewModel == null)
                return;

            // Detach from the old info first, so the previous register's events no longer change
            // this page's buttons.
            this.SubscribeInfo(m_selectedItem?.Info, subscribe: false);
            this.m_selectedItem = selectedItem;
            var info = selectedItem?.Info;

            this.SubscribeInfo(info, subscribe: true);
            App.Context.SelectedKkt = info;
            // The name editor is only wired while a register is selected, because its handler
            // writes to App.Context.SelectedKkt; it is detached first so it is attached only once.
            this.SubscribeTextEditor(this.KktNameEditor, subscribe: false);
            this.SubscribeTextEditor(this.KktNameEditor, subscribe: info != null);
            listViewModel.SetListItem(selectedItem);

            // With null info the buttons fall back to the not-found FN state and an empty RNM.
            this.UpdateButtonsVisiblity(info);
        }

        /// <summary>
        /// Builds the list on the first call and returns the same instance afterwards. The page's
        /// four buttons come first, followed by the base page's standard buttons. The command
        /// lambdas call GetViewModel() when the action runs, so they use the host current at that
        /// moment.
        /// </summary>
        public override IEnumerable<NavPanelButtonInfo> GetNavigationButtons()
        {
            if (NavButtons == null)
            {
                var buttons = new List<NavPanelButtonInfo>();

                buttons.Add(new RegistrionButtonInfo()
                {
                    NextPageCommand = CreateNavigationAction(() => BusinessActions.StartKktRegistration(this, GetViewModel().KktHost)),
                });
                buttons.Add(new ReRegistrationButtonInfo()
                {
                    NextPageCommand = CreateNavigationAction(() => BusinessActions.StartKktReRegistration(this, GetViewModel().KktHost)),
                });
                buttons.Add(new MakeReceiptButtonInfo()
                {
                    NextPageCommand = CreateNavigationAction(() => BusinessActions.MakeReceipt(this, GetViewModel().KktHost))
                });
                buttons.Add(new CashiersButton()
                {
                    NextPageCommand = CreateNavigationAction(() => BusinessActions.ViewCashiers(this)),
                });

                var standartButtons = base.GetNavigationButtons();
                if (standartButtons != null)
                {
                    foreach (var button in standartButtons)
                    {
                        buttons.Add(button);
                    }
                }

                this.NavButtons = buttons;
                // The state handlers returned early while NavButtons was null, so the current
                // selection's state is applied now.
                this.UpdateButtonsVisiblity(this.m_selectedItem?.Info);
            }

            return NavButtons;
        }

        #endregion

        #region Protected functional

        private KktViewViewModel GetViewModel()
        {
            return this.DataContext as KktViewViewModel;
        }

        /// <summary>
        /// Attaches or detaches TextEditor_TextChanged; a null editor is ignored.
        /// </summary>
        private void SubscribeTextEditor(TextEditorExtended textEditor, bool subscribe)
        {
            if (textEditor == null)
                return;

            if (subscribe)
            {
                textEditor.TextChanged += this.TextEditor_TextChanged;
            }
            else
            {
                textEditor.TextChanged -= this.TextEditor_TextChanged;
            }
        }

        /// <summary>
        /// Copies the edited name into the selected register's info. Any exception, including the
        /// one from a null SelectedKkt, is swallowed.
        /// </summary>
        private void TextEditor_TextChanged(string str)
        {
            try
            {
                App.Context.SelectedKkt.Name = str;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Attaches or detaches the three state handlers on the given info; null info is a no-op.
        /// </summary>
        private void SubscribeInfo(KktInfo info, bool subscribe)
        {
            if (info == null)
                return;

            if (subscribe)
            {
                info.FnStateUpdated += this.OnKktFnStatusChanged;
                info.RegNumberUpdated += this.OnRnmChanged;
                info.ShiftStatusChanged += this.OnShiftStateChanged;
            }
            else
            {
                info.FnStateUpdated -= this.OnKktFnStatusChanged;
                info.RegNumberUpdated -= this.OnRnmChanged;
                info.ShiftStatusChanged -= this.OnShiftStateChanged;
            }
        }

        /// <summary>
        /// Applies FN state, then RNM, then shift status. The RNM and shift handlers both set
        /// IsEnabled on the registration and re-registration buttons, so the one called last
        /// decides it until the next event; here that is the shift handler. Null info skips the
        /// shift step.
        /// </summary>
        private void UpdateButtonsVisiblity(KktInfo info)
        {
            if (info == null)
            {
                this.OnKktFnStatusChanged(KktFnState.NotFound);
                this.OnRnmChanged(string.Empty);
                return;
            }

            this.OnKktFnStatusChanged(info.FnStatus);
            this.OnRnmChanged(info.KktRegNumber);
            this.OnShiftStateChanged();
        }

        /// <summary>
        /// Enables buttons by the shift status of App.Context.SelectedKkt. Open enables only
        /// receipts, Closed enables only registration and re-registration, and UnKnown, any other
        /// value or no selection disables all three. Other buttons in the list are left unchanged.
        /// </summary>
        private void OnShiftStateChanged()
        {
            if (this.NavButtons == null)
                return;

            var shiftStatus = App.Context?.SelectedKkt?.ShiftStatus ?? ShiftStatus.UnKnown;
            bool canMakeReceipt = false;
            bool canChangeRegState = false;
            switch (shiftStatus)
            {
                case ShiftStatus.Open:
                    canMakeReceipt = true;
                    break;
                case ShiftStatus.Closed:
                    canChangeRegState = true;
                    break;
                case ShiftStatus.UnKnown:
                default:
                    break;
            }

            foreach (var button in this.NavButtons)
            {
                if (button is RegistrionButtonInfo)
                {
                    button.IsEnabled = canChangeRegState;
                }
                else if (button is ReRegistrationButtonInfo)
                {
                    button.IsEnabled = canChangeRegState;
                }
                else if (button is MakeReceiptButtonInfo)
                {
                    button.IsEnabled = canMakeReceipt;
                }
            }
        }

        /// <summary>
        /// Sets visibility from the FN state. When Global.KktIsReady reports ready, receipts and
        /// re-registration show and registration hides. Otherwise registration shows, and
        /// re-registration shows only when App.IsFnChangedScenario() is true.
        /// </summary>
        private void OnKktFnStatusChanged(KktFnState newState)
        {
            if (this.NavButtons == null)
                return;

            var kktIsReady = Global.KktIsReady(newState);

            foreach (var button in this.NavButtons)
            {
                if (button is RegistrionButtonInfo)
                {
                    button.IsVisible = !kktIsReady;
                }
                else if (button is ReRegistrationButtonInfo)
                {
                    button.IsVisible = kktIsReady || App.IsFnChangedScenario();
                }
                else if (button is MakeReceiptButtonInfo)
                {
                    button.IsVisible = kktIsReady;
                }
            }
        }

        /// <summary>
        /// Ignores newRnm and reads the selected register from App.Context instead, updating the
        /// view model's RNM flag and text before the buttons.
        /// </summary>
        private void OnRnmChanged(string newRnm)
        {
            var vm = this.GetViewModel();
            if (vm != null)
            {
                vm.KktHasRnm = App.Context?.SelectedKkt?.HasRegNumber == true;
                vm.Rnm = App.Context?.SelectedKkt?.KktRegNumber;
            }

            if (NavButtons == null)
                return;

            // Registration is enabled when an RNM exists. Re-registration also needs a stored
            // registration found for the last response's register and FN serials together with
            // that RNM.
            foreach (var item in this.NavButtons)
            {
                if (item is RegistrionButtonInfo)
                {
                    item.IsEnabled = vm.KktHasRnm;
                }
                else if (item is ReRegistrationButtonInfo)
                {
                    var lastResponse = App.Context?.SelectedKkt?.LastResponse;

                    item.IsEnabled = vm.KktHasRnm
                        && DataBase.IO.RegistrationHistoryManager.FindLastRegistrationByRnm(
                            lastResponse?.KKT_SERIAL, lastResponse?.FN_SERIAL, App.Context?.SelectedKkt?.KktRegNumber
                        ) != null;
                }
            }
        }

        /// <summary>
        /// Turns highlighting of the register on or off to match the toggle, through
        /// HighlightKktCommand with the view model's host. A missing host shows an error message.
        /// Every exception is caught, so the handler never throws to the UI.
        /// </summary>
        private void ToggleSwitch_IsCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                var viewModel = this.GetViewModel();
                if (viewModel == null)
                    return;

                if (viewModel.KktHost == null)
                {
                    App.ShowErrorMessage("Нет данных об адресе кассы в сети", "Ошибка", "OK");
                }

                if (!(sender is ToggleSwitch toggle))
                    throw new ArgumentNullException(nameof(sender));

                new HighlightKktCommand(toggle.IsChecked == true, viewModel.KktHost).Execute();
            }
            catch { }
        }

        /// <summary>
        /// Detaches from the selected info and the name editor so neither keeps calling into the
        /// page after disposal.
        /// </summary>
        public override void Dispose()
        {
            this.SubscribeInfo(m_selectedItem?.Info, subscribe: false);
            this.SubscribeTextEditor(this.KktNameEditor, subscribe: false);

            base.Dispose();
        }

        #endregion
    }
}
