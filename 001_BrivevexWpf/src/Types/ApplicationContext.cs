/*
 * Holds the state shared across the application's pages: the selected KKT, the current cashier,
 * the active workflow page, a back command, the FFD version picked in the KKT view and the
 * registration settings. Each setter raises a change notification only when the value actually
 * changes. Construction also builds an update context, subscribes it to the version display
 * manager and fills in the current application version. Dispose releases that context. The
 * FfdVersion property prefers the version parsed from the selected KKT's last read response and
 * falls back to the view's selection; when both are missing or default, it is null.
 */
using Brivevex.Core.Kkt;
using Brivevex.Core.Kkt.ENUMS;
using Brivevex.Wpf.Commands;
using static Brivevex.Wpf.Controls.VersionControlContext;
using Brivevex.Wpf.ViewModel;
using System;

namespace Brivevex.Wpf.Types
{
    /// <summary>
    /// Контекст приложения
    /// </summary>
    public class ApplicationContext : ViewModelBase, IDisposable
    {
        private ActionCommand m_BackCommand;
        private KktInfo m_SelectedKkt;
        /// <summary>
        /// Starts as an empty cashier rather than null, so readers of CurrentCashier get an object
        /// before anyone is chosen; the setter can still assign null.
        /// </summary>
        private CashierInfo m_CurrentCashier = new CashierInfo();
        private Workflow.WorkflowPage m_SelectedPage;
        private FfdVersion m_KktViewSelectedFfdVersion;
        /// <summary>
        /// Registration settings start prefilled so the registration form opens with values.
        /// Replacing the whole object through AdditionalSettings raises a notification, but edits
        /// to its fields do not pass through this class.
        /// </summary>
        private AdditionalSettings m_AdditionalSettings = new AdditionalSettings()
        {
            OfdName = "ООО «ПЕТЕР-СЕРВИС Спецтехнологии»",
            OfdINN = "7841465198",
            OfdIp = "94.143.160.11",
            OfdSite = "gate.ofd.ru",
            OfdPort = "4000",
            KktMac = "28:f0:76:5a:7f:3a",
            NetworkIp = "94.143.160.11",
            NetMask = "255.255.255.0",
            GateWay = "4000",
            Interface = "4000",
            OISM_Site = "crpt.ofd.ru",
            OISM_Port = "7000",
        };

        /// <summary>
        /// Контекст обновления
        /// </summary>
        public ApplicationUpdateWorkflowContext UpdateContext
        { get; private set; }

        public ApplicationContext()
        {
            InitUpdateContext();
        }

        private void InitUpdateContext()
        {
            var context = new ApplicationUpdateWorkflowContext();
            // The context is published before the version is read, so UpdateContext is set even if
            // reading the version fails.
            this.UpdateContext = context;
            VersionDisplayManager.Instance.SubscribeUpdateContext(context, true);
            // A failure to read the version is logged and swallowed, so construction never fails
            // here; State then keeps whatever the new context started with.
            try
            {
                context.CurrentVersionInfo = UpdateManager.GetCurrentApplicationVersion();
                context.State = UpdateWorkflowState.Actual;
            }
            catch (Exception err)
            {
                App.LogException(err, "Возникло исключение при инициализации контекста обновления", "InitUpdateContext");
            }
        }

        public void Dispose()
        {
            // Any exception from disposing the update context is swallowed, so Dispose itself
            // never throws.
            try
            {
                UpdateContext?.Dispose();
            }
            catch
            { }
        }

        /// <summary>
        /// Команда «назад» для контекста текущего перехода
        /// </summary>
        public ActionCommand BackCommand
        {
            get { return m_BackCommand; }
            set
            {
                if (m_BackCommand == value)
                    return;
                m_BackCommand = value;
                this.OnPropertyChanged("BackCommand");
            }
        }

        /// <summary>
        /// Текущая ККТ с которой производить работу
        /// </summary>
        public KktInfo SelectedKkt
        {
            get { return m_SelectedKkt; }
            set
            {
                if (m_SelectedKkt == value)
                {
                    return;
                }

                m_SelectedKkt = value;
                // FfdVersion depends on the selected KKT, but only the SelectedKkt notification is
                // raised here, so bindings to FfdVersion are not told to refresh.
                this.OnPropertyChanged("SelectedKkt");
            }
        }

        /// <summary>
        /// Текущий кассир. Используются для отображения и запросов к ККТ
        /// </summary>
        public CashierInfo CurrentCashier
        {
            get { return m_CurrentCashier; }
            set
            {
                if (m_CurrentCashier == value)
                {
                    return;
                }

                m_CurrentCashier = value;

                // The new cashier is flagged LastSelected; the previous cashier's flag is not
                // cleared here.
                if (m_CurrentCashier != null)
                {
                    m_CurrentCashier.LastSelected = true;
                }

                this.OnPropertyChanged("CurrentCashier");
            }
        }

        /// <summary>
        /// Выбранная страница перехода
        /// </summary>
        public Workflow.WorkflowPage SelectedPage
        {
            get { return m_SelectedPage; }
            set
            {
                if (m_SelectedPage == value)
                    return;
                m_SelectedPage = value;
                this.OnPropertyChanged("SelectedPage");
            }
        }

        /// <summary>
        /// Выбранная версия ФФД из-под контекста
        /// </summary>
        public FfdVersion KktViewSelectedFfdVersion
        {
            get { return m_KktViewSelectedFfdVersion; }
            set
            {
                if (m_KktViewSelectedFfdVersion == value)
                    return;
                // FfdVersion reads this value only when the selected KKT's last response yields no
                // version or the default one. A default value here makes FfdVersion null.
                m_KktViewSelectedFfdVersion = value;
                this.OnPropertyChanged("KktViewSelectedFfdVersion");
            }
        }

        /// <summary>
        /// Ручка, возвращающая версию ФФД
        /// </summary>
        public FfdVersion? FfdVersion => SelectedKkt?.LastResponse?.ParseFfdVersion() is var ffdVersion && ffdVersion != null && ffdVersion != default(FfdVersion) ? ffdVersion : (this.KktViewSelectedFfdVersion == default(FfdVersion) ? (FfdVersion?)null : this.KktViewSelectedFfdVersion);

        /// <summary>
        /// Дополнительные параметры для заполнения при регистрации
        /// </summary>
        public AdditionalSettings AdditionalSettings
        {
            get { return m_AdditionalSettings; }
            set
            {
                if (m_AdditionalSettings == value)
                    return;
                m_AdditionalSettings = value;
                this.OnPropertyChanged("AdditionalSettings");
            }
        }
    }
}
