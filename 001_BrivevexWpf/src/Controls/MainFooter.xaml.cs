using System.Windows;
using System.Windows.Controls;

namespace Brivevex.Wpf.Controls
{
    /// <summary>
    /// Footer of the main window: the program's version and the update found, with its download,
    /// and the log settings.
    /// </summary>
    public partial class MainFooter : UserControl
    {
        private readonly VersionControlContext m_VersionContext = new VersionControlContext();

        public MainFooter()
        {
            InitializeComponent();
            FooterPanel.DataContext = m_VersionContext;
            Loaded += (s, e) => VersionControlContext.VersionDisplayManager.Instance.SubscribeControlContext(m_VersionContext, true);
            Unloaded += (s, e) => VersionControlContext.VersionDisplayManager.Instance.SubscribeControlContext(m_VersionContext, false);
        }
    }
}
