/*
 * Page where the user enters a KKT's IP address and port by hand. InitInputs creates both inputs
 * as required fields and InitBaseValidatingRules registers non-empty checks on them, so the rules
 * rely on those inputs being assigned first. Next opens KktSearching with the entered host, and
 * Previous returns to the KktSearch page under the same workflow context.
 */
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Controls;
using Brivevex.Wpf.Types;
using Brivevex.Wpf.Types.Workflow;
using Brivevex.Wpf.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using Brivevex.Wpf;
using Brivevex.Core;
using Brivevex.Core.Constants;

namespace Brivevex.Wpf.View.Pages
{
    /// <summary>
    /// Логика взаимодействия для AddKkt.xaml
    /// </summary>
    public partial class AddKkt : WorkflowValidatingInputsPage
    {
        /// <summary>
        /// Dependency properties so the page's markup can bind to the input objects; both are null
        /// until InitInputs runs.
        /// </summary>
        public static readonly DependencyProperty IpAddressProperty =
            DependencyProperty.Register("IpAddress", typeof(IpInput), typeof(AddKkt), new PropertyMetadata(null));

        public IpInput IpAddress
        {
            get => (IpInput) GetValue(IpAddressProperty);
            set => SetValue(IpAddressProperty, value);
        }

        public static readonly DependencyProperty PortProperty =
            DependencyProperty.Register("Port", typeof(PortStringInput), typeof(AddKkt), new PropertyMetadata(null));

        public PortStringInput Port
        {
            get => (PortStringInput)GetValue(PortProperty);
            set => SetValue(PortProperty, value);
        }

        public AddKkt()
        {
            InitializeComponent();
        }

        protected override void InitBaseValidatingRules()
        {
            Validator.AddNotEmptyInputCheck(IpAddress);
            Validator.AddNotEmptyInputCheck(Port);
        }

        protected override void InitInputs()
        {
            IpAddress = new IpInput { Title = "IP адрес"};
            IpAddress.AllowEmptyInput = false;
            Port = new PortStringInput { Title = "Порт"};
            Port.AllowEmptyInput = false;
            // The port field starts at the register port, 80.
            Port.Data = KktConstants.KktPort.ToString();
        }

        protected override void InitNavigationCommands()
        {
            NextPageCommand = CreateNavigationAction(() =>
            {
                var kktSearchPage = new KktSearching();
                // The port text is read as a long and narrowed to int for KktHostInfo.
                var port = (int) Port.AsLong();
                kktSearchPage.AddedKkt = new KktHostInfo(IpAddress.TypedData, port);
                return kktSearchPage;
            });

            // Built by hand rather than via CreateNavigationAction: the new KktSearch page gets
            // the current context, which must be a MainWorkflowContext, and any exception is
            // logged instead of propagating.
            PreviosPageCommand = new ActionCommand(() =>
            {
                try
                {
                    var context = (MainWorkflowContext)m_pageNavigationContext;
                    var page = new KktSearch();
                    page.SetContext(context);
                    context.MainWindowViewModel.CurrentPage = page;
                }
                catch (Exception e)
                {
                    Logger.Error(e, "PreviosPageCommand exception on page 'AddKkt'");
                }
            }, true);
        }
    }
}
