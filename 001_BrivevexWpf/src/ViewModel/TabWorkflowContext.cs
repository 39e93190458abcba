/*
 * Base for step wizards shown as tabs. The constructor builds the titles through InitTabPages and
 * opens step 0. SwitchTab treats indexes as positions among visible titles only. On each switch it
 * selects the title, sets the shared back-button action and replaces NextStepCommand. On the step
 * before the last visible one, Next becomes Submit, which advances once more and then calls
 * OnSubmit.
 */
using Microsoft.Win32;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Types.Workflow;
using Brivevex.Wpf.Types;
using Brivevex.Wpf.Types.Model;
using Brivevex.Wpf.ViewModel.TabItemModels;
using Brivevex.Core.Kkt.ENUMS;
using NLog;
using Brivevex.Core;
using Brivevex.Core.Kkt;

namespace Brivevex.Wpf.ViewModel
{
	public abstract class TabWorkflowContext<TTitle>:ViewModelBase where TTitle:StepDisplayInfo
	{

		/// <summary>
		/// When no visible title sits at the requested index, TabIndex stays -1 and TitleData is
		/// null.
		/// </summary>
		protected class SelectedTitle
		{
			public int TabIndex { get; set; }

			public TTitle TitleData { get; set; }
		}

		protected static NLog.Logger Logger = LogManager.GetLogger(nameof(TabWorkflowContext<TTitle>));

		ActionCommand m_NextStepCommand;

		public ActionCommand NextStepCommand
		{
			get => m_NextStepCommand;
			set
			{
				if (m_NextStepCommand == value)
				    return;


				m_NextStepCommand = value;
				OnPropertyChanged(nameof(NextStepCommand));
			}
		}

		/// <summary>
		/// No upper bound is checked here. An index past the end makes SelectVisibleIndex throw,
		/// and SwitchTab logs it.
		/// </summary>
		void NextStep()
		{
			var nextIndex = this.SelectedTabIndex + 1;
			SwitchTab(nextIndex);
		}

		public ActionCommand PreviosStepCommand => new ActionCommand(PreviosStep);

		/// <summary>
		/// Does nothing on the first step.
		/// </summary>
		protected void PreviosStep()
		{
			var previosIndex = this.SelectedTabIndex - 1;
			if (previosIndex < 0) return;
			SwitchTab(previosIndex);
		}

		/// <summary>
		/// Advances to the final step before OnSubmit runs, so the last page is already shown.
		/// </summary>
		void Submit()
		{
			NextStep();
			OnSubmit();
		}

		public ActionCommand PreviosPageAction { get; set; }

		private Brivevex.Wpf.Types.ReceiptControlData m_SubmitResult = new Brivevex.Wpf.Types.ReceiptControlData();

		public Types.ReceiptControlData SubmitResult
		{
			get { return m_SubmitResult; }
			protected set
			{
				if (m_SubmitResult == value)
				    return;


				m_SubmitResult = value;
				OnPropertyChanged(nameof(SubmitResult));
			}
		}

		WorkflowStepsTitlesCollection<TTitle> m_TabItems;
		public WorkflowStepsTitlesCollection<TTitle> TabItems
		{
			get => m_TabItems;
			set
			{
				m_TabItems = value;
				OnPropertyChanged(nameof(TabItems));
			}
		}


		int m_SelectedTabIndex;
		public int SelectedTabIndex
		{
			get => m_SelectedTabIndex;
			set
			{
				m_SelectedTabIndex = value;
				OnPropertyChanged(nameof(SelectedTabIndex));
			}
		}

		protected abstract string OnSubmitButtonText { get; }

		protected int VisibleStepsCount { get; private set; }

		IStepDataContext m_SelectedStepContext;

		public IStepDataContext SelectedStepContext
		{
			get => m_SelectedStepContext;
			set
			{
				if (m_SelectedStepContext == value)
				    return;


				m_SelectedStepContext = value;
				OnPropertyChanged(nameof(SelectedStepContext));
			}
		}

		protected abstract WorkflowStepsTitlesCollection<TTitle> InitTabPages();

		protected abstract void OnSubmit();

		protected abstract IStepDataContext GetSelectedStepContext(TTitle selectedItemTitle);

		/// <summary>
		/// InitTabPages and GetSelectedStepContext are called from the base constructor, before any
		/// derived constructor body has run.
		/// </summary>
		public TabWorkflowContext()
		{
			NextStepCommand = new ActionCommand(NextStep);
			TabItems = InitTabPages();
			SwitchTab(0);
		}

		protected virtual void OnStepSelected(SelectedTitle title) { }

		/// <summary>
		/// Any failure is logged and stops the switch at that point, so the steps before it may
		/// already have taken effect. OnStepSelected runs before IsSelected and SelectedTabIndex
		/// change.
		/// </summary>
		protected  void SwitchTab(int tabIndex)
		{
			try
			{
				var tabTitle = SelectVisibleIndex(tabIndex);
				var header = tabTitle.TitleData;
				if (header == null)
					throw new ArgumentNullException("stepHeaderModel");
				OnStepSelected(tabTitle);
				header.IsSelected = true;
				SelectedTabIndex = tabTitle.TabIndex;
				SetPreviosButtonAction(tabIndex);

				//Проверяем, не последний ли это шаг. Если последний, то создаём комманду, которая в вызывает OnSubmit()
				LastStepHandle(tabIndex, header);
			}
			catch (Exception ex)
			{
				Logger.Error(ex, $"{ nameof(SwitchTab)} exception. Next: {tabIndex}. TitlesCount: {TabItems?.Count ?? -1}");
				return;
			}
		}

		protected void LastStepHandle(int tabIndex,TTitle header)
		{
			// With 5 visible steps, index 3 gets Submit and the custom button text. Index 4,
			// reached by Submit, gets NextStep again with the default text.
			if (tabIndex >= 0 && tabIndex == VisibleStepsCount - 2)
			{
				NextStepCommand = new ActionCommand(Submit);
				var selectedStepContext = GetSelectedStepContext(header);
				if (selectedStepContext != null && !string.IsNullOrWhiteSpace(OnSubmitButtonText))
				{
					selectedStepContext.SubmitButtonText = OnSubmitButtonText;
				}
			}
			else
			{
				NextStepCommand = new ActionCommand(NextStep);
				var selectedStepContext = GetSelectedStepContext(header);
				if (selectedStepContext != null)
				{
					selectedStepContext.SubmitButtonText = "Далее";
				}
			}
		}

		private void SetPreviosButtonAction(int tabIndex)
		{
			ActionCommand command = null;
			// With 5 visible steps, indexes 0 and 4 go back a page, and indexes 1 to 3 go back a
			// step.
			if (tabIndex == 0 || tabIndex == VisibleStepsCount - 1)
			{
				command = PreviosPageAction;
			}
			else
			{
				command = PreviosStepCommand;
			}
			App.SetPreviosButtonAction(command);
		}

		/// <summary>
		/// The bound check uses the count of all titles, but matching counts visible ones only. For
		/// example, [visible, hidden, visible] with nextIndex 1 returns the third title with
		/// TabIndex 1. A negative index never matches.
		/// </summary>
		SelectedTitle SelectVisibleIndex(int nextIndex)
		{

			if (TabItems == null)
				throw new NullReferenceException(nameof(TabItems));
			if (nextIndex >= TabItems.Count)
				throw new IndexOutOfRangeException($"NextTabIndex: {nextIndex}");

			int visibleIndex = -1;
			int index = 0;
			TTitle titleData = default(TTitle);

			foreach (var item in TabItems)
			{
				if (item.IsVisible)
				{
					if (index == nextIndex)
					{
						titleData = item;
						visibleIndex = index;
					}
					index++;
				}
			}
			// Refreshed on every call, so LastStepHandle and SetPreviosButtonAction, which
			// SwitchTab calls afterwards, see the current visible count.
			VisibleStepsCount = index;
			return new SelectedTitle
			{
				TabIndex = visibleIndex,
				TitleData = titleData
			};
		}
	}
}
