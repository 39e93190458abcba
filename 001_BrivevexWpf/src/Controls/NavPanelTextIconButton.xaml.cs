/*
 * Code-behind for a user control whose only logic is building its markup-defined content in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace Brivevex.Wpf.Controls
{
    /// <summary>
    /// Interaction logic for NavPanelTextIconButton.xaml
    /// </summary>
    public partial class NavPanelTextIconButton : UserControl
    {
        public NavPanelTextIconButton()
        {
            InitializeComponent();
        }
    }
}
