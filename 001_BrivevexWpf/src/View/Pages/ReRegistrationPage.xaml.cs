using Brivevex.Wpf.Types.Workflow;

namespace Brivevex.Wpf.View.Pages
{
    /// <summary>
    /// Логика взаимодействия для ReRegistrationPage.xaml
    /// </summary>
    public partial class ReRegistrationPage : WorkflowPage
    {
        /// <summary>
        /// All behaviour comes from WorkflowPage and the markup.
        /// </summary>
        public ReRegistrationPage()
        {
            InitializeComponent();
        }
    }
}
