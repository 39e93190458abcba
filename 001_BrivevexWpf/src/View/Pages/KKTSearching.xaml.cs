/*
 * Searches for KKT devices in the background and then shows the results as a list. Opening the
 * page starts the search on a worker thread. The search either scans the network or, when AddedKkt
 * is set, queries only that host. The results are stored in m_findedKkts. NextPage then builds a
 * KktList on the UI thread and navigates to it. Going back cancels the running search and returns
 * to KktSearch, or to AddKkt with the host filled in.
 */
using Brivevex.Core;
using Brivevex.Core.Constants;
using Brivevex.Core.Kkt;
using Brivevex.Wpf.Model;
using Brivevex.Wpf.Types;
using Brivevex.Wpf.Types.Workflow;
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Threading;
using System.Threading.Tasks;

namespace Brivevex.Wpf.View.Pages
{
    /// <summary>
    /// Interaction logic for KKTSearching.xaml
    /// </summary>
    public partial class KktSearching : WorkflowPage
    {
        /// <summary>
        /// Loaded on the worker thread at the start of SearchKkts, before NextPage reads it to
        /// attach extra data to each found device by its registration number.
        /// </summary>
        private KktCollectionFile m_KktFile;
        /// <summary>
        /// Null means a full network scan. Otherwise only this host is queried, and going back
        /// returns to AddKkt prefilled with its address.
        /// </summary>
        public KktHostInfo AddedKkt { get; set; }

        MainWorkflowContext m_CurrentContext;
        /// <summary>
        /// A new source is created on each OnNavigate. It is canceled by CancelSearching, by going
        /// back, and by Dispose.
        /// </summary>
        private CancellationTokenSource m_CancelationTokenSource;
        /// <summary>
        /// Written on the worker thread and read inside the dispatcher call. It stays null when a
        /// single-host query returns no response, which produces an empty list page.
        /// </summary>
        private KktSearchResult[] m_findedKkts;

        public KktSearching()
        {
            InitializeComponent();
        }

        protected override void InitNavigationCommands()
        {
            // Going back uses GetNextpage(false), so it always cancels the search as well.
            PreviosPageCommand = CreateNavigationAction(() => GetNextpage(false), null);
        }
        public void CancelSearching()
        {
            if (m_CancelationTokenSource != null)
            {
                m_CancelationTokenSource.Cancel();
            }
        }

        /// <summary>
        /// Chooses the page to go back to. When isCheck is true, the search is left running.
        /// </summary>
        private WorkflowPage GetNextpage(bool isCheck)
        {
            WorkflowPage nextPage = null;
            if (AddedKkt == null)
            {
                nextPage = new KktSearch();
            }
            else
            {
                var nextP = new AddKkt();
                nextPage = nextP;
                if (AddedKkt != null)
                {
                    nextP.IpAddress.Data = AddedKkt.Ip;
                    // A port of zero or less leaves the field empty. For example, port 5555
                    // becomes "5555".
                    nextP.Port.Data = AddedKkt.Port <= 0 ? string.Empty : AddedKkt.Port.ToString();
                }
            }

            if (!isCheck)
                CancelSearching();

            return nextPage;
        }

        public override void OnNavigate(PageNavigationContext navContext)
        {
            base.OnNavigate(navContext);

            m_CurrentContext = navContext as MainWorkflowContext;
            if (m_CurrentContext == null)
            {
                throw new ArgumentNullException("navContext");
            }
            m_CancelationTokenSource = new CancellationTokenSource();
            var ct = m_CancelationTokenSource.Token;
            // The search runs off the UI thread; the token is checked only after scanning
            // finishes, and results reach the UI through the dispatcher in NextPage. A failed
            // search is logged and opens the result page with what was found.
            Task.Run(() => SearchKkts(ct), ct).ContinueWith(t =>
            {
                Logger.Error(t.Exception, "KktSearching search exception");
                // A canceled search does not open the result page, even after a failure.
                if (!ct.IsCancellationRequested)
                    NextPage();
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        private void NextPage()
        {
            try
            {
                var context = (MainWorkflowContext)m_pageNavigationContext;
                System.Windows.Controls.Page nextPage = null;
                // Invoke is synchronous, so the list page and its models are built on the UI
                // thread before this method returns.
                this.Dispatcher.Invoke(() =>
                {
                    var addedKkt = new KktList();
                    nextPage = addedKkt;
                    if (m_findedKkts != null && m_findedKkts.Any())
                    {
                        if (addedKkt.KktCollection == null)
                            addedKkt.KktCollection = new ObservableCollection<KktListItemModel>();
                        addedKkt.KktCollection.Clear();
                        foreach (var comp in m_findedKkts)
                        {
                            var readResponse = comp.ReadResponse;
                            // UNKNOWN becomes an empty string, and that empty string is the key
                            // passed to m_KktFile.Find.
                            var kktId = readResponse.KKT_RN == KktConstants.UNKNOWN ? string.Empty : readResponse.KKT_RN;
                            var model = new KktListItemModel();

                            var info = new KktInfo();
                            info.SetAdditionalInfo(m_KktFile.Find(kktId));
                            info.SetLastRead(readResponse);
                            info.KktHost = comp.KktHost;
                            model.Info = info;
                            model.KktRegNumber = kktId;
                            model.KktHost = comp.KktHost;
                            model.KktReadResponse = readResponse;
                            model.KktSerialNumber = readResponse.KKT_SERIAL;
                            // The FN serial gets the same UNKNOWN-to-empty mapping. The KKT serial
                            // is copied as is.
                            model.KktFnNumber = readResponse.FN_SERIAL == KktConstants.UNKNOWN ? string.Empty : readResponse.FN_SERIAL;
                            model.FfdVersion = readResponse.ParseFfdVersion();
                            addedKkt.KktCollection.Add(model);
                        }
                    }
                    // The back target of the list page is also resolved through GetNextpage, with
                    // its flag passed through.
                    var navAction = CreateNavigationAction(() => addedKkt, (f) => GetNextpage(f));

                    navAction.Execute(null);
                });
            }
            catch (Exception exc)
            {
                // Errors from building or navigating are logged here and do not reach the worker
                // task.
                Logger.Error(exc, "NextPageCommand exception on page 'Intro'");
            }
        }

        private void SearchKkts(CancellationToken cancellationToken)
        {
            m_KktFile = KktCollectionFile.Load(null);
            var searcher = new KktNetSearcher(KktConstants.KktPort);
            if (AddedKkt == null)
            {
                // The scan receives the token, so it can stop early. The results are still stored
                // after a cancellation.
                var devices = searcher.ScanNetwork("255.255.255.0", cancellationToken);
                m_findedKkts = devices.Select(r => new KktSearchResult()
                {
                    KktHost = r.HostInfo,
                    ReadResponse = r.ReadResponse
                }).ToArray();
            }
            else
            {
                // Only the given host is asked for its data. A null response leaves m_findedKkts
                // unchanged.
                var resp = searcher.GetKktData(AddedKkt);
                if (resp != null)
                {
                    m_findedKkts = new KktSearchResult[]
                    {
                        new KktSearchResult()
                        {
                            ReadResponse = resp,
                            KktHost = AddedKkt
                        }
                    };
                }
            }

            // Prevents navigating away from the page after the user has already left or canceled.
            if (!cancellationToken.IsCancellationRequested)
            {
                NextPage();
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            // Errors from canceling or disposing the source are swallowed, so Dispose never throws
            // from here.
            try
            {
                if (m_CancelationTokenSource != null)
                {
                    m_CancelationTokenSource.Cancel();
                    m_CancelationTokenSource.Dispose();
                }
            }
            catch { }
        }
    }
}
