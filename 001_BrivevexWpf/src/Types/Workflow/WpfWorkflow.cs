/*
 * Index-based page sequence. It keeps an ordered copy of the pages and listens to each page's
 * Navigate and Return events. It moves CurrentPage forward or back, skipping pages by
 * WorkflowOffset and PreviosOffset. Every change of CurrentPage recomputes HasNextPage,
 * HasPreviosPage and whether the page's next command can run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Brivevex.Wpf.ViewModel;

using NLog;

namespace Brivevex.Wpf.Types.Workflow
{
    [DebuggerDisplay("{DebugerDisplay()}")]
    public abstract class WpfWorkflow : ViewModelBase, IDisposable
    {
        /// <summary>
        /// A private copy of the pages passed in, so later changes to the caller's list do not
        /// affect the order.
        /// </summary>
        private readonly List<WorkflowPage> m_workflowPages;
        /// <summary>
        /// Passed to OnNavigate and OnReturn; when the constructor gets null, a plain
        /// PageNavigationContext is used.
        /// </summary>
        protected readonly PageNavigationContext m_pageContext;

        private WorkflowPage m_Page;
        private bool m_HasNextPage;
        private bool m_HasPreviosPage;

        public WorkflowPage CurrentPage
        {
            get { return m_Page; }
            private set
            {
                if (value == null)
                    throw new ArgumentNullException("Next page is null in Workflow '" + this.GetType().Name + "'");

                m_Page = value;
                OnPropertyChanged(nameof(CurrentPage));
                // The flags depend on the new page's offsets, so they must be recomputed after
                // m_Page is replaced.
                this.HasNextPage = CheckNextPage(m_Page);

                // Disables the page's next command at the last reachable step, so its button is
                // greyed out.
                if (CurrentPage?.NextPageCommand != null)
                    CurrentPage.NextPageCommand.Executable = HasNextPage;

                this.HasPreviosPage = CheckPreviosPage(m_Page);
            }
        }
        public bool HasNextPage
        {
            get { return m_HasNextPage; }
            private set
            {
                m_HasNextPage = value;
                OnPropertyChanged(nameof(HasNextPage));
            }
        }
        public bool HasPreviosPage
        {
            get { return m_HasPreviosPage; }
            private set
            {
                m_HasPreviosPage = value;
                OnPropertyChanged(nameof(HasPreviosPage));
            }
        }

        /// <summary>
        /// The first page becomes current straight away, and page events are hooked only after
        /// that.
        /// </summary>
        public WpfWorkflow(PageNavigationContext pageContext, IReadOnlyList<WorkflowPage> orderedPages)
        {
            // A null or empty page list is rejected.
            if (orderedPages == null || orderedPages.Count == 0)
                throw new ArgumentNullException("Workflow pages collection is null or empty");

            m_workflowPages = new List<WorkflowPage>(orderedPages);
            m_pageContext = pageContext ?? new PageNavigationContext();
            CurrentPage = m_workflowPages[0];

            Subscribe(true);
        }

        public int GetPageIndex(WorkflowPage page)
        {
            if (page == null)
                return -1;

            return m_workflowPages.IndexOf(page);
        }

        /// <summary> Переход на следующую страницу </summary>
        public void NextPage(WorkflowPage currentPage)
        {
            int currentIndex = GetPageIndex(currentPage);

            if (currentIndex < 0)
                throw new IndexOutOfRangeException("Page '" + (currentPage?.GetType().Name ?? "NULL") + "' has not founded in Workflow '" + this.GetType().Name + "'");

            // For example, with pages A B C D and current page B (index 1) having WorkflowOffset
            // 1, the next index is 3, so D is shown.
            int nextIndex = currentIndex + 1 + currentPage.WorkflowOffset;
            if (nextIndex < m_workflowPages.Count)
            {
                var next = m_workflowPages[nextIndex];
                this.CurrentPage = next;
                // Keeps how far this move jumped: when D is entered from B with offset 1, going
                // back gives 3 - 1 - 1 = 1, which is B again.
                next.PreviosOffset = currentPage.WorkflowOffset;
                // Called after CurrentPage has changed.
                next.OnNavigate(m_pageContext);
            }
            else
            {
                throw new IndexOutOfRangeException($"Index '{nextIndex}' is out of Workflow '{this.GetType().Name}' range");
            }
        }
        /// <summary>
        /// Same arithmetic as NextPage, but it reports false instead of throwing; a page not in the
        /// list gives false.
        /// </summary>
        private bool CheckNextPage(WorkflowPage currentPage)
        {
            int currentIndex = GetPageIndex(currentPage);

            if (currentIndex < 0)
                return false;

            int nextIndex = currentIndex + 1 + currentPage.WorkflowOffset;

            return nextIndex < m_workflowPages.Count;
        }
        private bool CheckPreviosPage(WorkflowPage currentPage)
        {
            int currentIndex = GetPageIndex(currentPage);
            // A page not in the list gives an index of -1, so the result is negative and false.
            int nextIndex = currentIndex - 1 - currentPage.PreviosOffset;

            return nextIndex >= 0;
        }

        /// <summary> Переход на предыдущую страницу </summary>
        public void PreviousPage(WorkflowPage currentPage)
        {
            int currentIndex = GetPageIndex(currentPage);

            if (currentIndex < 0)
                throw new IndexOutOfRangeException("Page '" + (currentPage?.GetType().Name ?? "NULL") + "' has not founded in Workflow '" + this.GetType().Name + "'");

            // Any jump recorded on this page is undone; a PreviosOffset of 0 steps back one page.
            int prevIndex = currentIndex - 1 - currentPage.PreviosOffset;
            if (prevIndex >= 0)
            {
                var prev = m_workflowPages[prevIndex];
                this.CurrentPage = prev;
                // The earlier page's own PreviosOffset is not reset here.
                prev.OnReturn(m_pageContext);
            }
            else
            {
                throw new IndexOutOfRangeException($"Index '{prevIndex}' is out of Workflow '{this.GetType().Name}' range");
            }
        }

        /// <summary>
        /// Null pages are skipped; subscribe is true when hooking the events and false when
        /// unhooking them.
        /// </summary>
        private void Subscribe(bool subscribe)
        {
            if (subscribe)
            {
                if (m_workflowPages != null && m_workflowPages.Count > 0)
                {
                    foreach (var page in m_workflowPages)
                    {
                        if (page != null)
                        {
                            page.Navigate += Page_Navigate;
                            page.Return += Page_Return;
                        }
                    }
                }
            }
            else
            {
                if (m_workflowPages != null && m_workflowPages.Count > 0)
                {
                    foreach (var page in m_workflowPages)
                    {
                        if (page != null)
                        {
                            page.Navigate -= Page_Navigate;
                            page.Return -= Page_Return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The page that raised Return gets OnAfterReturn only after the earlier page has become
        /// current. If PreviousPage throws, OnAfterReturn is not called.
        /// </summary>
        private void Page_Return(WorkflowPage currentPage)
        {
            this.PreviousPage(currentPage);
            currentPage.OnAfterReturn();
        }
        /// <summary>
        /// The page left gets OnAfterNavigate only after the next page is current and has had
        /// OnNavigate. If NextPage throws, OnAfterNavigate is not called.
        /// </summary>
        private void Page_Navigate(WorkflowPage currentPage)
        {
            this.NextPage(currentPage);
            currentPage.OnAfterNavigate();
        }

        /// <summary>
        /// Unhooks and forgets the pages without disposing them; CurrentPage keeps its last value.
        /// </summary>
        public void Dispose()
        {
            Subscribe(false);
            m_workflowPages?.Clear();
        }

        private string DebugerDisplay()
        {
            return $"CurrentPage: '{CurrentPage?.GetType().Name ?? "NULL"}' | Index: {this.GetPageIndex(CurrentPage)} | Count: {m_workflowPages?.Count ?? -1}";
        }
    }
}
