/*
 * Drives the main window. It creates a MainWorkflowContext that points back at this view model and
 * a MainWorkflow whose CurrentPage changes it copies into its own CurrentPage. Each page
 * assignment notifies the view, loads back and navigation buttons from a WorkflowPage into
 * NavigationPanelContext, and stores the page in App.Context.SelectedPage. An error popup is shown
 * through ErrorInfo and BlureOn and closed by CloseMessageBox.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Controls;
using Brivevex.Wpf.Types;
using Brivevex.Wpf.Types.Workflow;
using System.Runtime.CompilerServices;
using Brivevex.Wpf.View.Pages;

namespace Brivevex.Wpf.ViewModel
{
	public class MainWindowViewModel : ViewModelBase, IDisposable
	{

		readonly MainWorkflowContext m_pageNavigationContext;
		WpfWorkflow m_currentWorkFlow;

		public Commands.ActionCommand NextPageCommand
		{
			get;
			private set;
		}

		public ActionCommand CloseErrorMessageBoxCommand => new ActionCommand(CloseMessageBox);

		/// <summary>
		/// Disposes ErrorInfo when it is IDisposable, ignoring exceptions, then clears it. Blur is
		/// turned off even when no error was shown.
		/// </summary>
		public void CloseMessageBox()
		{
			if (this.ErrorInfo != null)
			{
				if (this.ErrorInfo is IDisposable)
				{
					try
					{
						(this.ErrorInfo as IDisposable).Dispose();
					}
					catch { }
				}
				this.ErrorInfo = null;
			}
			this.BlureOn = false;
		}

		Page m_Page;

		public Page CurrentPage
		{
			get => m_Page;
			set
			{
				// The order is notify, update the navigation panel, then publish to App.Context. A
				// page that is not a WorkflowPage sets SelectedPage to null.
				m_Page = value;
				OnPropertyChanged(nameof(CurrentPage));
				HandleNavigationContext(value);
				var pg = value as WorkflowPage;
				App.Context.SelectedPage = pg;
			}
		}

		IPopUpContext m_ErrorInfo;

		public IPopUpContext ErrorInfo
		{
			get => m_ErrorInfo;
			set
			{
				m_ErrorInfo = value;
				OnPropertyChanged(nameof(ErrorInfo));
			}
		}

		bool m_BlureOn;

		public bool BlureOn
		{
			get => m_BlureOn;
			set
			{
				m_BlureOn = value;
				OnPropertyChanged(nameof(BlureOn));
			}
		}

		public NavigationPanelContext NavigationPanelContext { get; } = new NavigationPanelContext();


		public MainWindowViewModel()
		{
			m_pageNavigationContext = new MainWorkflowContext();
			m_pageNavigationContext.MainWindowViewModel = this;
			Init();
		}


		void Init()
		{
			// The workflow is subscribed before the first page is shown. The Intro page is
			// assigned directly, not through the workflow, and OnNavigate runs only after it has
			// become current.
			m_currentWorkFlow = new MainWorkflow();
			SubscribeWorkflow(m_currentWorkFlow, true);
			var firstPage = new Intro();
			firstPage.SetContext(m_pageNavigationContext);
			this.CurrentPage = firstPage;
			firstPage.OnNavigate(m_pageNavigationContext);
		}



		void SubscribeWorkflow(WpfWorkflow workflow, bool subscribe)
		{
			if (workflow == null)
				return;
			if (subscribe)
			{
				workflow.PropertyChanged += Workflow_PropertyChanged;
			}
			else
			{
				workflow.PropertyChanged -= Workflow_PropertyChanged;
			}
		}

		private void Workflow_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Other workflow property changes are ignored.
			if (e.PropertyName == nameof(WpfWorkflow.CurrentPage))
			{
				CurrentPage = m_currentWorkFlow.CurrentPage;
			}
		}


		void HandleNavigationContext(Page page)
		{
			var pg = page as WorkflowPage;
			// A Page that is not a WorkflowPage has no navigation to show.
			if (pg == null)
				return;
			var navContext = this.NavigationPanelContext;
			if (navContext == null)
				return;
			navContext.PreviosAction = pg.PreviosPageCommand;
			navContext.NavButtons = pg.GetNavigationButtons();
		}



		public void Dispose()
		{
			// Disposes the workflow, then detaches this handler from it.
			if (m_currentWorkFlow != null)
			{
				m_currentWorkFlow.Dispose();
				SubscribeWorkflow(m_currentWorkFlow, false);
			}
		}
	}

}
