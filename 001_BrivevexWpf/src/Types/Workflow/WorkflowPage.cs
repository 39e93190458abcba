/*
 * Base WPF page for a workflow. It exposes bindable next, back and view model properties and
 * raises Navigate and Return for WpfWorkflow to act on. CreateNavigationAction builds commands
 * that create the next page and give it a back command leading to the page left. These commands
 * carry the KKT host and a matching step context forward, then switch the shown page through
 * MainWorkflowContext.SetNextPage.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Brivevex.Core;
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Controls;
using Brivevex.Wpf.ViewModel;

using NLog;

namespace Brivevex.Wpf.Types.Workflow
{
    public abstract class WorkflowPage : Page, IDisposable
    {
        /// <summary>
        /// A protected field, so every derived page logs through this class's logger name.
        /// </summary>
        protected NLog.Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Null until SetContext is called and again after Dispose; navigation commands rely on it.
        /// </summary>
        protected PageNavigationContext m_pageNavigationContext;

        public static readonly DependencyProperty NextPageCommandProperty = DependencyProperty.Register(nameof(NextPageCommand), typeof(ActionCommand), typeof(WorkflowPage), new PropertyMetadata(null));
        public static readonly DependencyProperty PreviosPageCommandProperty = DependencyProperty.Register(nameof(PreviosPageCommand), typeof(ActionCommand), typeof(WorkflowPage), new PropertyMetadata(null));
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof(ViewModel), typeof(object), typeof(WorkflowPage), new PropertyMetadata(null));

        /// <summary>
        /// In a WpfWorkflow, Navigate and Return are handled by NextPage and PreviousPage.
        /// </summary>
        public event Action<WorkflowPage> Navigate;
        public event Action<WorkflowPage> Return;

        /// <summary>
        /// Returns count indexes, each taken from InputParamsIndex.Next in turn. A count of 0 gives
        /// an empty array, and a negative count throws OverflowException.
        /// </summary>
        protected static uint[] GetInputIndexesRange(int count)
        {
            uint[] indexes = new uint[count];
            for (int index = 0; index < count; index++)
                indexes[index] = InputParamsIndex.Next;

            return indexes;
        }

        public virtual NavigationPanelContext PanelContext { get; protected set; }

        public Page Instance { get { return this; } }
        public virtual IReadOnlyList<NavPanelButtonInfo> NavigationButtons { get; }
        /// <summary>
        /// WpfWorkflow adds this to the usual step of one page, so 1 skips the page after this one.
        /// </summary>
        public int WorkflowOffset { get; protected set; }
        /// <summary>
        /// Set by WpfWorkflow when arriving here, so that going back skips the same number of
        /// pages.
        /// </summary>
        public int PreviosOffset { get; set; }

        public ActionCommand NextPageCommand { get { return (ActionCommand)GetValue(NextPageCommandProperty); } set { SetValue(NextPageCommandProperty, value); } }
        public ActionCommand PreviosPageCommand { get { return (ActionCommand)GetValue(PreviosPageCommandProperty); } set { SetValue(PreviosPageCommandProperty, value); } }
        /// <summary>
        /// Only this wrapper also sets DataContext; a binding or SetValue on ViewModelProperty
        /// changes the value without it.
        /// </summary>
        public object ViewModel { get { return GetValue(ViewModelProperty); } set { SetValue(ViewModelProperty, value); DataContext = value; } }

        /// <summary>
        /// A derived override of InitNavigationCommands runs before the derived constructor body.
        /// </summary>
        public WorkflowPage()
        {
            InitNavigationCommands();
        }

        /// <summary>
        /// By default a page shows only the Settings menu button. MainWorkflowContext.SetNextPage
        /// puts the result into the navigation panel.
        /// </summary>
        public virtual IEnumerable<NavPanelButtonInfo> GetNavigationButtons()
        {
            return new List<NavPanelButtonInfo>
            {
                new Types.NavButtons.SettingsMenuNavButtonInfo()
            };
        }

        protected virtual void InitNavigationCommands()
        {
            NextPageCommand = null;
            PreviosPageCommand = null;
        }

        public void SetContext(PageNavigationContext navigationContext)
        {
            m_pageNavigationContext = navigationContext;
        }

        /// <summary>
        /// Builds a command for the page on which it is called. Each run calls createNext and shows
        /// the result. getPrevios(true) gives the page to copy state from, and getPrevios(false)
        /// gives the page the back command returns to; both default to this page.
        /// </summary>
        public ActionCommand CreateNavigationAction(Func<WorkflowPage> createNext, Func<bool, WorkflowPage> getPrevios = null)
        {
            return new ActionCommand(() =>
            {
                WorkflowPage nextPage = null;
                try
                {
                    // A new page may be created on every run, which is why the catch disposes it
                    // on failure.
                    nextPage = createNext.Invoke();
                    if (nextPage == null)
                        throw new NullReferenceException($"next page instance");

                    // A page that already has a back command keeps it, and then no KKT host or
                    // step context is copied either.
                    if (nextPage.PreviosPageCommand == null)
                    {
                        // The default is stored in the captured parameter, so later runs of this
                        // command and the back command both reuse it.
                        if (getPrevios == null)
                            getPrevios = new Func<bool, WorkflowPage>(e => { return this; });

                        var previousPage = getPrevios?.Invoke(true);
                        // A command whose target is this page is a back command, and it gets no
                        // back command of its own.
                        if (previousPage != null && nextPage != this)
                        {
                            // The back command is created on this page, so when run, nextPage ==
                            // this holds in it and the switch starts from the page currently
                            // shown.
                            nextPage.PreviosPageCommand = this.CreateNavigationAction(() => { return getPrevios(false); }, null);

                            // When both pages implement IKktContext, the new page takes over the
                            // previous page's KKT host.
                            if (typeof(IKktContext).IsAssignableFrom(nextPage.GetType()))
                            {
                                var kktContext = (IKktContext)nextPage;
                                if (typeof(IKktContext).IsAssignableFrom(previousPage.GetType()))
                                {
                                    var previousKktContext = (IKktContext)previousPage;
                                    kktContext.KktHost = previousKktContext.KktHost;
                                }
                            }
                            if (typeof(IStepPageContexted).IsAssignableFrom(nextPage.GetType()))
                            {
                                var nextPageContext = (IStepPageContexted)nextPage;
                                if (typeof(IStepPageContexted).IsAssignableFrom(previousPage.GetType()))
                                {
                                    var previousPageContext = (IStepPageContexted)previousPage;
                                    // The step context is shared only when the next page accepts
                                    // the previous page's context as equal; otherwise the next
                                    // page keeps its own.
                                    if (nextPageContext.IsEqualsContext(previousPageContext.WorkflowPageContext))
                                        nextPageContext.WorkflowPageContext = previousPageContext.WorkflowPageContext;
                                }
                            }
                        }
                    }

                    // A null context, before SetContext or after Dispose, also ends in the catch
                    // below.
                    var mainContext = (MainWorkflowContext)m_pageNavigationContext;
                    // A command that leads back to this page runs on the page shown, which is the
                    // one left.
                    mainContext.SetNextPage(nextPage == this ? mainContext.MainWindowViewModel.CurrentPage as WorkflowPage : this, nextPage);
                }
                catch (Exception ex)
                {
                    // Any failure is only logged, including a context that is not a
                    // MainWorkflowContext. A page created for this command is then disposed; a
                    // page led back to stays.
                    Logger.Error(ex, $"CreateNavigationAction exception on page '{nextPage?.GetType().FullName ?? "NULL"}'");
                    try { if (nextPage != null && nextPage != this) { (nextPage as IDisposable)?.Dispose(); } } catch { }
                }
            }, true);
        }

        /// <summary>
        /// Lets a derived page ask its workflow to move forward, or back in RaiseReturn.
        /// </summary>
        protected void RaiseNavigate()
        {
            Navigate?.Invoke(this);
        }
        protected void RaiseReturn()
        {
            Return?.Invoke(this);
        }

        public virtual void OnAfterNavigate() { }
        public virtual void OnAfterReturn() { }
        public virtual void OnNavigate(PageNavigationContext navContext) { }
        public virtual void OnReturn(PageNavigationContext navContext) { }
        /// <summary>
        /// Only drops the context; commands built earlier by this page then fail and are logged.
        /// </summary>
        public virtual void Dispose()
        {
            m_pageNavigationContext = null;
        }
    }
}
