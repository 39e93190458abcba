#define ENABLE_ZREPORT_SWITCH
#define ENABLE_TOGGLE_EVENT
#define ENABLE_PRINT_SWITCH
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Controls;
using Brivevex.Wpf.Types;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Brivevex.Wpf;
using Brivevex.Wpf.Types.Workflow;
using Brivevex.DataBase.IO;
using Brivevex.Core;
using ApplicationContext = Brivevex.Wpf.Types.ApplicationContext;
using NLog;

namespace Brivevex.Wpf.View.Pages
{
#if ENABLE_PRINT_SWITCH
    /// <summary>
    /// Логика взаимодействия для CloseFnPage.xaml
    /// </summary>
    public partial class CloseFnPage : WorkflowPage
    {
        public CloseFnPage()
        {
            InitializeComponent();
        }
    }
#endif
}
