/*
 * When App.LogSettings is set, it becomes the window's data context and gets a reference back to
 * the window; this happens before InitializeComponent. Otherwise the window has no data context.
 */
using Brivevex.Wpf.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace Brivevex.Wpf.Windows
{
    /// <summary>
    /// Interaction logic for LogSettingsWindow.xaml
    /// </summary>
    public partial class LogSettingsWindow : Window
    {
        #region Constructors
        public LogSettingsWindow()
        {
            LogSettingsViewModel settings = App.LogSettings;
            if (settings != null)
            {
                this.DataContext = settings;
                settings.Window = this;
            }
            InitializeComponent();
        }
        #endregion
    }
}
