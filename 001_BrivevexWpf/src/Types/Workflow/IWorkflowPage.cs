using Brivevex.Wpf.Controls;
using System.Windows.Controls;

namespace Brivevex.Wpf.Types.Workflow
{
	public interface IWorkflowPage
	{
		/// <summary>
		/// Navigation panel state for this page.
		/// </summary>
		NavigationPanelContext PanelContext { get;  }
		
		/// <summary>
		/// The Page shown for this workflow step.
		/// </summary>
		Page Instance { get; }


		/// <summary>
		/// Called when the page is navigated to.
		/// </summary>
		void OnNavigate(PageNavigationContext navContext);
		
		/// <summary>
		/// Called when navigation comes back to this page.
		/// </summary>
		void OnReturn(PageNavigationContext navContext);

		/// <summary>
		/// Расположить события, связанные с навигациею этой страницы
		/// </summary>
		void OnAfterNavigate();
	}
}
