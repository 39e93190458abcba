/*
 * Display state for one workflow step: its title, its visible position, and its selection and
 * visibility flags, all bindable through ViewModelBase notifications. Equality between steps is
 * decided by title alone.
 */
using System.Diagnostics;
using Brivevex.Wpf.ViewModel;

namespace Brivevex.Wpf.Types.Model
{
    [DebuggerDisplay("{DebugDisplay()}")]
    public class StepDisplayInfo : ViewModelBase
    {
        /// <summary>
        /// Steps start out visible.
        /// </summary>
        private bool m_IsVisible = true;
        private int m_VisibleIndex;
        private bool m_IsSelected;

        /// <summary>
        /// A plain property, so changes to it raise no notification.
        /// </summary>
        public string Title { get; set; }
        public int VisibleIndex
        {
            get { return m_VisibleIndex; }
            set
            {
                m_VisibleIndex = value;
                OnPropertyChanged(nameof(VisibleIndex));
            }
        }
        public bool IsSelected
        {
            get { return m_IsSelected; }
            set
            {
                // Both this setter and IsVisible raise a notification on every set, even when the
                // value is the same.
                if (value != m_IsSelected)
                {
                    m_IsSelected = value;
                }
                OnPropertyChanged(nameof(IsSelected));
            }
        }
        public bool IsVisible
        {
            get { return m_IsVisible; }
            set
            {
                if (value != m_IsVisible)
                {
                    m_IsVisible = value;
                }
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        /// <summary>
        /// An overload, not an override of Object.Equals. Null and empty titles count as equal to
        /// each other, and any other titles are compared ordinally and case-sensitively.
        /// </summary>
        public bool Equals(StepDisplayInfo ws)
        {
            if (ws == null)
                return false;

            if (string.IsNullOrEmpty(Title))
                return string.IsNullOrEmpty(ws.Title);

            return this.Title.Equals(ws.Title);
        }

        private string DebugDisplay()
        {
            // For example, index 2 with the title "Pay" while hidden shows as "2 : Pay NOT
            // visible".
            return $"{VisibleIndex} : {Title}{(IsVisible ? "" : " NOT visible")}";
        }
    }
}
