/*
 * Holds the update-status values that a version control displays, and keeps every subscribed
 * instance in step with the update workflow. VersionDisplayManager is a singleton created on first
 * use. It keeps a list of subscribed VersionControlContext objects and listens to PropertyChanged
 * on each ApplicationUpdateWorkflowContext it is given. When State, CurrentVersionInfo,
 * LastCheckResult or LastDownloadInfo changes, it copies the matching value into every subscribed
 * context. A context that subscribes later is filled at once from App.Context.UpdateContext.
 */
using System.Collections.Generic;
using Brivevex.Wpf.Types;
using Brivevex.Wpf.ViewModel;


namespace Brivevex.Wpf.Controls
{
	public class VersionControlContext : ViewModelBase
	{
		private UpdateWorkflowState m_UpdateWorkflowState;
		private string m_CurrentVersion;
		private string m_NewVersion;
		private string m_DownloadPath;



		
		
		#region Properties
		
		public UpdateWorkflowState UpdateWorkflowState
		{
			get { return m_UpdateWorkflowState; }
			set 
			{
				// Equal values return early, so repeated pushes from the manager raise no
				// notification.
				if(m_UpdateWorkflowState == value)
				{
					return;
				}
				m_UpdateWorkflowState = value;
				OnPropertyChanged();
			} 
		}


		public string CurrentVersion
		{
			get { return m_CurrentVersion; }
			set
			{
				if(m_CurrentVersion == value)
				{
					return;
				}
				m_CurrentVersion = value; 
				OnPropertyChanged();
			}
		}


		public string NewVersion
		{
			get { return m_NewVersion; }
			set
			{
				if(m_NewVersion == value)
				{
					return;
				}
				m_NewVersion = value; 
				OnPropertyChanged();
			}
		}


		public string DownloadPath
		{
			get { return m_DownloadPath; }
			set
			{
				if(m_DownloadPath == value)
				{
					return;
				}
				m_DownloadPath = value; 
				OnPropertyChanged();
			}
		}
		
		#endregion Properties


		public VersionControlContext()
		{
		}


		#region Inner Classes


		/// <summary>
		/// synchronize changed versions info with control contexts
		/// </summary>
		public class VersionDisplayManager
		{
			/// <summary>
			/// Null until Instance is first read.
			/// </summary>
			private static VersionDisplayManager m_instance = null;
			

			/// <summary>
			/// Contexts that receive pushed values. Duplicates are kept, so a context added twice
			/// gets each update twice, and Remove drops only one entry.
			/// </summary>
			private readonly List<VersionControlContext> m_subscribed = new List<VersionControlContext>();

			public static VersionDisplayManager Instance
			{
				get
				{
					if (m_instance == null)
					{
						m_instance = new VersionDisplayManager();
					}
					return m_instance;
				}
			}

			private VersionDisplayManager()
			{
			}

			
			public void SubscribeControlContext(VersionControlContext context, bool subscribe)
			{
				if(context == null)
				{
					return;
				}
				if(subscribe)
				{
					m_subscribed.Add(context);
					// Fills the new context with the current workflow values at once instead of
					// waiting for the next change event.
					SetCurrentWorkflowState(context);
				}
				else
				{
					m_subscribed.Remove(context);
				}
			}

			
			/// <summary>
			/// Attaches or detaches the same handler, so subscribing one update context twice makes
			/// each change handled twice.
			/// </summary>
			public void SubscribeUpdateContext(ApplicationUpdateWorkflowContext context, bool subscribe)
			{
				if(context == null)
				{
					return;
				}
				if(subscribe)
				{
					context.PropertyChanged += Context_PropertyChanged;
				}
				else
				{
					context.PropertyChanged -= Context_PropertyChanged;
				}
			}


			void Context_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
			{
				// Other property names are ignored. Each known name selects the handler that
				// copies that one value.
				switch (e.PropertyName)
				{
					case nameof(ApplicationUpdateWorkflowContext.State):
						
						OnContextPropertyChanged(sender as ApplicationUpdateWorkflowContext, HandleContextStateChanged);
						break;
					
					case nameof(ApplicationUpdateWorkflowContext.CurrentVersionInfo):
						
						OnContextPropertyChanged(sender as ApplicationUpdateWorkflowContext, HandleCurentVersionChanged);
						break;
					
					case nameof(ApplicationUpdateWorkflowContext.LastCheckResult):
						
						OnContextPropertyChanged(sender as ApplicationUpdateWorkflowContext, HandleNewVersionChanged);
						break;
					
					case nameof(ApplicationUpdateWorkflowContext.LastDownloadInfo):
						
						OnContextPropertyChanged(sender as ApplicationUpdateWorkflowContext, HandleDownloadedPathChangedChanged);
						break;
					
					default:
						break;
				}
			}


			/// <summary>
			/// Signature shared by the four copy handlers, so OnContextPropertyChanged can apply
			/// any of them to every subscribed context.
			/// </summary>
			private delegate void HandleContextPropertyChanged(ApplicationUpdateWorkflowContext context, VersionControlContext controlContext);


			private void OnContextPropertyChanged(ApplicationUpdateWorkflowContext context, HandleContextPropertyChanged handleMethod)
			{
				// The list must not change during this loop, or List enumeration throws
				// InvalidOperationException.
				foreach(var control in m_subscribed)
				{
					handleMethod(context, control);
				}
			}


			private void HandleContextStateChanged(ApplicationUpdateWorkflowContext context, VersionControlContext controlContext)
			{	
				controlContext.UpdateWorkflowState = context.State;
			}


			private void HandleCurentVersionChanged(ApplicationUpdateWorkflowContext context, VersionControlContext controlContext)
			{
				// The displayed version stays null when no version info is present.
				controlContext.CurrentVersion = context.CurrentVersionInfo?.Version;
			}


			private void HandleNewVersionChanged(ApplicationUpdateWorkflowContext context, VersionControlContext controlContext)
			{
				// Null when either the check result or its new-version info is absent.
				controlContext.NewVersion = context.LastCheckResult?.NewVersionInfo?.Version;
			}


			private void HandleDownloadedPathChangedChanged(ApplicationUpdateWorkflowContext context, VersionControlContext controlContext)
			{
				controlContext.DownloadPath = context.LastDownloadInfo?.DownloadedPathName;
			}



			private void SetCurrentWorkflowState(VersionControlContext versionControlContext)
			{
				// Without an update context there is nothing to copy, so the control keeps its
				// defaults.
				var context = App.Context?.UpdateContext;
				if(context == null)
				{
					return;
				}
				// Runs all four copy handlers, so the new context starts with a full snapshot of
				// the workflow.
				HandleContextStateChanged(context, versionControlContext);
				HandleCurentVersionChanged(context, versionControlContext);
				HandleNewVersionChanged(context, versionControlContext);
				HandleDownloadedPathChangedChanged(context, versionControlContext);
			}
		}

		#endregion Inner Classes
	}
}
