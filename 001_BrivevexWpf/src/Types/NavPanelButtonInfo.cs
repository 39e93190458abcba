/*
 * Base for navigation panel buttons. It holds bindable visibility and enabled flags, both true by
 * default and notifying only on real changes. Subclasses supply the icon and the text.
 */
using System;
using System.Diagnostics;
using System.Windows.Media.Imaging;
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.ViewModel;
using NLog;

namespace Brivevex.Wpf.Types
{
    [DebuggerDisplay("{DebugerDisplay()}")]
    public abstract class NavPanelButtonInfo : ViewModelBase
    {
        private ILogger Logger = LogManager.GetCurrentClassLogger();

        private bool m_IsVisible = true;
        private bool m_IsEnabled = true;

        public bool IsVisible
        {
            get { return m_IsVisible; }
            set
            {
                if (m_IsVisible == value)
                    return;

                m_IsVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }
        public bool IsEnabled
        {
            get { return m_IsEnabled; }
            set
            {
                if (m_IsEnabled == value)
                    return;

                m_IsEnabled = value;
                OnPropertyChanged(nameof(IsEnabled));
            }
        }

        public abstract BitmapImage IconSource { get; }
        public abstract string ButtonText { get; }

        /// <summary>
        /// Builds a new command that shows the button text in a message box. Any exception from it
        /// is logged with the concrete type name instead of being thrown.
        /// </summary>
        protected ActionCommand SafeActionCommand() => new ActionCommand(() =>
        {
            try
            {
                System.Windows.MessageBox.Show(ButtonText);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, this.GetType().Name + " exception");
            }
        }, true);
        /// <summary>
        /// A plain property with no change notification, so bindings do not see it being replaced.
        /// </summary>
        public ActionCommand NextPageCommand { get; set; }

        private string DebugerDisplay()
        {
            // The debugger shows EMPTY_TEXT for a null or empty text.
            if (!string.IsNullOrEmpty(ButtonText))
                return ButtonText;

            return "EMPTY_TEXT";
        }
    }
}
