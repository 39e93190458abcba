/*
 * Shows a list of KKT items and keeps KktCount equal to the item count of the collection assigned
 * through the KktCollection setter, by listening to that collection's CollectionChanged. Each
 * instance builds one KktView with its KktViewViewModel up front and reuses it. Double-clicking a
 * row stores the row's item in App.Context.SelectedKkt, hands the item to that cached view, and
 * navigates to it. The search and add commands each create a fresh page when they run. Dispose
 * detaches the collection handler before the base class disposes.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Model;
using Brivevex.Wpf.Types.Workflow;
using Brivevex.Wpf.ViewModel;

// ReSharper disable PossibleNullReferenceException
namespace Brivevex.Wpf.View.Pages
{
    public partial class KktList
    {
        /// <summary>
        /// Starts at zero; it is set when a collection is assigned through the CLR setter and then
        /// follows that collection's CollectionChanged.
        /// </summary>
        public static readonly DependencyProperty KktCountProperty = DependencyProperty.Register("KktCount", typeof(int), typeof(KktList), new PropertyMetadata(0));
        public static readonly DependencyProperty KktCollectionProperty = DependencyProperty.Register("KktCollection", typeof(ObservableCollection<KktListItemModel>),
            typeof(KktList), new PropertyMetadata(new ObservableCollection<KktListItemModel>()));
        public static readonly DependencyProperty SearchNetCommandProperty = DependencyProperty.Register("SearchNetCommand", typeof(ActionCommand), typeof(KktList), new PropertyMetadata(null));
        public static readonly DependencyProperty AddKktCommandProperty = DependencyProperty.Register("AddKktCommand", typeof(ActionCommand), typeof(KktList), new PropertyMetadata(null));

        /// <summary>
        /// Cached detail page and its view model, created once per KktList and reused for every row
        /// opened.
        /// </summary>
        KktViewViewModel m_nextPageContext;
        KktView m_nextPage;

        public int KktCount
        {
            get { return (int)GetValue(KktCountProperty); }
            set { SetValue(KktCountProperty, value); }
        }

        public ObservableCollection<KktListItemModel> KktCollection
        {
            get { return (ObservableCollection<KktListItemModel>)GetValue(KktCollectionProperty); }
            // Only assignments through this setter subscribe; a binding or style that sets the
            // property directly skips SubscribeCollection. The collection assigned before loses
            // its handler.
            set
            {
                // The old collection is unsubscribed before SetValue, because SubscribeCollection
                // acts on whatever KktCollection returns at the time it is called.
                if (KktCollection != null)
                    SubscribeCollection(false);
                SetValue(KktCollectionProperty, value);
                // The count is refreshed at once, so assigning a collection of 3 items gives 3 and
                // assigning null gives 0.
                KktCount = value?.Count ?? 0;
                if (value != null)
                    SubscribeCollection(true);
            }
        }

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

        public KktList()
        {
            // The detail page is created before InitializeComponent, so m_nextPage is already set
            // whenever the row double-click handler runs.
            InitNextPageCashe();
            InitializeComponent();
        }

        private void InitNextPageCashe()
        {
            m_nextPage = new KktView();
            m_nextPageContext = new KktViewViewModel();
            m_nextPage.DataContext = m_nextPageContext;
        }

        protected override void InitNavigationCommands()
        {
            SearchNetCommand = CreateNavigationAction(() => new KktSearching());
            AddKktCommand = CreateNavigationAction(() => new AddKkt());
        }

        /// <summary>
        /// Takes no collection argument and works on the current KktCollection value, so it must be
        /// called while the intended collection is assigned.
        /// </summary>
        private void SubscribeCollection(bool subscribe)
        {
            if (subscribe)
            {
                KktCollection.CollectionChanged += KktCollection_CollectionChanged;
            }
            else
            {
                KktCollection.CollectionChanged -= KktCollection_CollectionChanged;
            }
        }

        private void KktCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Reads the count from the collection that raised the event; adding one item to a
            // 3-item collection gives 4.
            KktCount = (sender as System.Collections.ICollection)?.Count ?? 0;
        }

        public override void Dispose()
        {
            // Removes the handler from the current collection so it no longer updates this page.
            SubscribeCollection(false);

            base.Dispose();
        }

        private void DataGridRow_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The sender is expected to be the DataGridRow whose item was double-clicked.
            var rowItem = sender as System.Windows.Controls.DataGridRow;
            if (rowItem == null)
            {
                Logger.Error(@"KktListView datagrid double click error: sender is null");
                return;
            }

            var itemModel = rowItem.DataContext as KktListItemModel;
            if (itemModel == null)
            {
                Logger.Error(@"KktListView datagrid double click error: DataContext is null");
                return;
            }

            // The selection is applied inside the lambda, so it happens only when the command
            // runs. The same KktView instance is returned every time.
            NextPageCommand = CreateNavigationAction(() =>
            {
                App.Context.SelectedKkt = itemModel?.Info;
                m_nextPage.OnKktSelected(itemModel);

                return m_nextPage;
            });
            // The command is executed at once, so the double-click navigates immediately.
            NextPageCommand.Execute(null);
        }
    }
}
