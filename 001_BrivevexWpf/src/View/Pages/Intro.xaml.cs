/*
 * Starting page of the workflow, whose Next action opens the KktSearch page.
 */
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Controls;
using Brivevex.Wpf.Types.Workflow;
using Brivevex.Wpf.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace Brivevex.Wpf.View.Pages
{
    /// <summary>
    /// Логика взаимодействия для Intro.xaml
    /// </summary>
    public partial class Intro : WorkflowPage
    {
        public Intro()
        {
            InitializeComponent();
        }

        protected override void InitNavigationCommands()
        {
            NextPageCommand = CreateNavigationAction(() => new KktSearch());
            // Null means this page supplies no back command of its own.
            PreviosPageCommand = null;
        }
    }
}
