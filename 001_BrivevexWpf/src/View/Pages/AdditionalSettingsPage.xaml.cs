/*
 * Workflow page for additional settings; its code-behind only loads the XAML and adds nothing to
 * the WorkflowPage base.
 */
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Types;
using Brivevex.Wpf.Types.Workflow;
using System.Windows;
using System.Windows.Controls;

namespace Brivevex.Wpf.View.Pages
{
    /// <summary>
    /// Логика взаимодействия для AdditionalSettingsPage.xaml
    /// </summary>
    public partial class AdditionalSettingsPage : WorkflowPage
    {
        public AdditionalSettingsPage()
        {
            InitializeComponent();
        }
    }
}
