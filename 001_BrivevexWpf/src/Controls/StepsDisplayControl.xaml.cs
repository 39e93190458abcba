/*
 * Keeps a list of step items and one selected step as WPF dependency properties. Setting the
 * selected step runs a callback that finds the first list entry equal to it, then sets IsSelected
 * on that entry only and clears it on every other non-null entry.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Brivevex.Wpf.Types.Model;

namespace Brivevex.Wpf.Controls
{
	public partial class StepsDisplayControl
	{
		public static readonly DependencyProperty WorkflowStepsProperty = DependencyProperty.Register(nameof(WorkflowSteps), typeof(ObservableCollection<StepDisplayInfo>), typeof(StepsDisplayControl), new PropertyMetadata(null));

		/// <summary>
		/// Only this property has a change callback, so replacing WorkflowSteps alone leaves the
		/// IsSelected flags as they were.
		/// </summary>
		public static readonly DependencyProperty SelectedStepProperty = DependencyProperty.Register(nameof(SelectedStep), typeof(StepDisplayInfo), typeof(StepsDisplayControl), new FrameworkPropertyMetadata(null, OnStepSelected));

		public ObservableCollection<StepDisplayInfo> WorkflowSteps
		{
			get => (ObservableCollection<StepDisplayInfo>)GetValue(WorkflowStepsProperty);
			set => SetValue(WorkflowStepsProperty, value);
		}

		public StepDisplayInfo SelectedStep
		{
			get => (StepDisplayInfo)GetValue(SelectedStepProperty);
			set => SetValue(SelectedStepProperty, value);
		}

		private static void OnStepSelected(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			var newStep = e.NewValue as StepDisplayInfo;
			// A null new value or a missing list returns early, so clearing the selection leaves
			// the flags unchanged.
			if (!((dependencyObject as StepsDisplayControl)?.WorkflowSteps is { } steps) || !(newStep is { } step))
				return;

			// Equals lets an equal but distinct instance pick the first matching entry in the
			// list.
			var theRightStep = steps.FirstOrDefault(s => s.Equals(step));
			if (theRightStep == null)
				return;

			foreach (var s in steps)
			{
				if (s == null)
					continue;

				// Because this compares references, later entries that are equal to the match
				// still get cleared.
				if (ReferenceEquals(s, theRightStep))
					s.IsSelected = true;
				else
					s.IsSelected = false;
			}
		}

		public StepsDisplayControl()
		{
			InitializeComponent();
		}
	}
}
