/*
 * Registration page of the workflow. It exposes a four-step indicator as a dependency property, a
 * KktHost value set from outside, and a context property that reads and writes DataContext
 * directly. Through IStepPageContexted it accepts only contexts whose runtime type is exactly
 * RegistrationWorkflowContext.
 */
using Brivevex.Core;
using Brivevex.Wpf.Types;
using Brivevex.Wpf.Types.Model;
using Brivevex.Wpf.Types.Workflow;
using Brivevex.Wpf.ViewModel;
using System.Collections.Generic;
using System.Windows;

namespace Brivevex.Wpf.View.Pages
{
    public partial class RegistrationPage : WorkflowPage, IKktContext,  IStepPageContexted
    {
        #region DependencyProperty

        /// <summary>
        /// The default is one array held in the metadata, so every instance that never sets its own
        /// value shares the same StepDisplayInfo objects. Visible indices run 1 to 4, with only the
        /// first step selected.
        /// </summary>
        public static readonly DependencyProperty RegistrationDisplayStepsProperty = DependencyProperty.Register(nameof(RegistrationDisplaySteps), typeof(IEnumerable<StepDisplayInfo>), typeof(RegistrationPage), new PropertyMetadata(
            new[]
            {
                new StepDisplayInfo() { VisibleIndex = 1, Title = "Реквизиты организации", IsSelected = true },
                new StepDisplayInfo() { VisibleIndex = 2, Title = "Параметры кассы", IsSelected = false },
                new StepDisplayInfo() { VisibleIndex = 3, Title = "Информация об ОФД" , IsSelected = false },
                new StepDisplayInfo() { VisibleIndex = 4,  Title = "Отчёт о регистрации", IsSelected = false },
            }));

        #endregion

        #region Props

        public IEnumerable<StepDisplayInfo> RegistrationDisplaySteps
        {
            get => (IEnumerable<StepDisplayInfo>)GetValue(RegistrationDisplayStepsProperty);
            set => SetValue(RegistrationDisplayStepsProperty, value);
        }

        /// <summary>
        /// A plain CLR property, not a dependency property like the one above.
        /// </summary>
        public KktHostInfo KktHost { get; set; }

        #endregion

        #region Context

        /// <summary>
        /// Assigning the context sets DataContext itself, so the XAML bindings take the workflow
        /// context as their source.
        /// </summary>
        public object WorkflowPageContext
        {
            get { return (this.DataContext); }
            set { this.DataContext = value; }
        }

        bool IStepPageContexted.IsEqualsContext(object newContext)
        {
            if (newContext == null)
                return false;

            // An exact type comparison: null returns false, and so does any subclass of
            // RegistrationWorkflowContext.
            return newContext.GetType() == typeof(RegistrationWorkflowContext);
        }

        #endregion

        public RegistrationPage()
        {
            InitializeComponent();
        }
    }
}
