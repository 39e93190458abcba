/*
 * Main window that owns a MainWindowViewModel as its DataContext, shows pop-ups by setting its
 * ErrorInfo and BlureOn, and on closing disposes that view model and detaches it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Brivevex.Core;
using Brivevex.Wpf.Controls;
using Brivevex.Wpf.Types;
using Brivevex.Wpf.ViewModel;

namespace Brivevex.Wpf
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            DataContext = new MainWindowViewModel();
        }

        private MainWindowViewModel GetViewModel()
        {
            return DataContext as MainWindowViewModel;
        }

        public void ShowError(IPopUpContext errorInfo)
        {
            var vm = GetViewModel();
            if (vm == null) return;

            vm.ErrorInfo = errorInfo;
            vm.BlureOn = true;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            var vm = DataContext as MainWindowViewModel;
            if(vm != null)
            {
                try
                {
                    // Exceptions from disposal are ignored so closing is not blocked.
                    vm.Dispose();
                }
                catch (Exception)
                {

                }
                // With DataContext cleared, later ShowError or App.HidePopUp calls find no view
                // model and do nothing.
                DataContext = null;
            }

            base.OnClosing(e);
        }
    }
}
