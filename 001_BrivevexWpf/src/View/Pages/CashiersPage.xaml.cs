/*
 * Workflow page for cashiers; the code-behind only loads its XAML and adds no behaviour of its own
 * to WorkflowPage.
 */
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Controls;
using Brivevex.Wpf.Types;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Brivevex.Wpf;
using Brivevex.Wpf.Types.Workflow;
using Brivevex.Core;
using System.Windows.Controls.Primitives;
using NLog;

namespace Brivevex.Wpf.View.Pages
{
    /// <summary>
    /// Логика взаимодействия для CashiersPage.xaml
    /// </summary>
    public partial class CashiersPage : WorkflowPage
    {
        /// <summary>
        /// Loads the page's markup, wiring any bindings declared there.
        /// </summary>
        public CashiersPage()
        {
            InitializeComponent();
        }
    }
}
