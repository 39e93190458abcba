/*
 * Keeps the page's scroll viewer following the receipt view model, scrolling to the end each time
 * it raises ProductAdded, and moves that subscription whenever DataContext changes. It also builds
 * the navigation panel: first a save button that serializes the current view model to JSON and
 * shows the result in a pop-up, then the base page's buttons. Dispose detaches the handler from
 * whatever view model is current.
 */
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Types;
using Brivevex.Wpf.Types.Workflow;
using Brivevex.Wpf.ViewModel;
using System.Collections.Generic;

namespace Brivevex.Wpf.View.Pages
{
    /// <summary>
    /// Логика взаимодействия для ReceiptPage.xaml
    /// </summary>
    public partial class ReceiptPage : WorkflowPage
    {
        public ReceiptPage()
        {
            InitializeComponent();
        }

        protected override void OnPropertyChanged(System.Windows.DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Only DataContext changes matter here. The new model is subscribed before the old one
            // is released. A value that is null or of another type fails the pattern match and is
            // skipped.
            if (e.Property.Name == nameof(DataContext))
            {
                if (e.NewValue is ReceiptPageViewModel viewModel)
                {
                    this.SubscribeViewModel(viewModel, true);
                }

                if (e.OldValue is ReceiptPageViewModel oldViewModel)
                {
                    this.SubscribeViewModel(oldViewModel, false);
                }
            }
        }

        private void SubscribeViewModel(ReceiptPageViewModel viewModel, bool subscribe)
        {
            if (viewModel == null)
                return;

            if (subscribe)
                viewModel.ProductAdded += ViewModel_ProductAdded;
            else
                viewModel.ProductAdded -= ViewModel_ProductAdded;
        }

        private void ViewModel_ProductAdded()
        {
            PageScroll.ScrollToEnd();
        }

        public override IEnumerable<NavPanelButtonInfo> GetNavigationButtons()
        {
            var result = new List<NavPanelButtonInfo>();
            // Added before the base buttons so the save button always comes first in the returned
            // list.
            result.Add(new SaveReceiptNavButtonInfo
            {
                NextPageCommand = new ActionCommand(() =>
                {
                    // Read when the button is pressed, not when the list is built, so it uses the
                    // DataContext current at that moment. Nothing happens if that is not a
                    // ReceiptPageViewModel.
                    var viewmodel = this.GetViewModel();
                    if (viewmodel != null)
                    {
                        App.ShowPopUp(new ReceiptToFileResultPopUp(viewmodel.SaveToJson()));
                    }
                })
            });

            var standardNavPanel = base.GetNavigationButtons();

            // The base may return null, in which case the list holds only the save button.
            if (standardNavPanel != null)
            {
                foreach (var btn in standardNavPanel)
                {
                    result.Add(btn);
                }
            }

            return result;
        }

        private ReceiptPageViewModel GetViewModel()
        {
            return (this.DataContext as ReceiptPageViewModel);
        }

        public override void Dispose()
        {
            // Exceptions from either step are swallowed, so Dispose does not throw to its caller.
            // Base disposal runs before the handler is detached.
            try
            {
                base.Dispose();
                var viewmodel = this.GetViewModel();
                this.SubscribeViewModel(viewmodel, false);
            }
            catch { }
        }
    }
}
