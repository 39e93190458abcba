/*
 * Offers navigation to the intro page, to the network search and to adding a KKT. The commands are
 * set in the constructor. When navigated to, the page requires a MainWorkflowContext. SearchKkts
 * probes each IPv4 address of this host on KktConstants.KktPort. It stores the hosts that pass
 * CheckKkt in that context.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Brivevex.Core;
using Brivevex.Core.Constants;
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Types.Workflow;

namespace Brivevex.Wpf.View.Pages
{
    public partial class KktSearch : WorkflowPage
    {
        public static readonly System.Windows.DependencyProperty SearchNetCommandProperty = System.Windows.DependencyProperty.Register("SearchNetCommand", typeof(ActionCommand), typeof(KktSearch), new System.Windows.PropertyMetadata(null));
        public static readonly System.Windows.DependencyProperty AddKktCommandProperty = System.Windows.DependencyProperty.Register("AddKktCommand", typeof(ActionCommand), typeof(KktSearch), new System.Windows.PropertyMetadata(null));

        MainWorkflowContext m_CurrentContext;

        public ActionCommand SearchNetCommand
        {
            get { return (ActionCommand)GetValue(SearchNetCommandProperty); }
            set { SetValue(SearchNetCommandProperty, value); }
        }

        public ActionCommand AddKktCommand
        {
            get { return (ActionCommand)GetValue(AddKktCommandProperty); }
            set { SetValue(AddKktCommandProperty, value); }
        }

        public KktSearch()
        {
            // The commands are assigned here, before InitializeComponent, while the
            // InitNavigationCommands override only defers to the base class.
            PreviosPageCommand = CreateNavigationAction(() => new Intro());
            SearchNetCommand = CreateNavigationAction(() => new KktSearching());
            AddKktCommand = CreateNavigationAction(() => new AddKkt());

                InitializeComponent();
        }

        protected override void InitNavigationCommands()
        {
            base.InitNavigationCommands();
        }

        public override void OnNavigate(PageNavigationContext navContext)
        {
            base.OnNavigate(navContext);
            m_CurrentContext = navContext as MainWorkflowContext;
            // A context of any other type, not only null, fails the cast and raises
            // ArgumentNullException.
            if (m_CurrentContext == null)
            {
                throw new ArgumentNullException(nameof(navContext));
            }
        }

        /// <summary>
        /// Needs OnNavigate to have set m_CurrentContext first, since the result is written into
        /// it.
        /// </summary>
        private void SearchKkts()
        {
            KktHostInfo kktSrv = null;
            var srvs = new List<KktHostInfo>();
            var hostName = Dns.GetHostName();
            var hostInfo = Dns.GetHostEntry(hostName);
            foreach (var addr in hostInfo.AddressList)
            {
                // Only IPv4 addresses are probed.
                if (addr.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    var ip = addr.ToString();

                    // One object is reused until it passes CheckKkt, then added and cleared. With
                    // addresses A, B and C where only B passes, a single entry with B is added,
                    // and C gets a new object.
                    if (kktSrv == null) kktSrv = new KktHostInfo();

                    kktSrv.Ip = ip;
                    kktSrv.Port = KktConstants.KktPort;
                    if (kktSrv.CheckKkt())
                    {
                        srvs.Add(kktSrv);
                        kktSrv = null;
                    }
                }
            }

            // The previous KktConnections value is replaced. The array is empty when no address
            // responds.
            m_CurrentContext.KktConnections = srvs.ToArray();
        }
    }
}
