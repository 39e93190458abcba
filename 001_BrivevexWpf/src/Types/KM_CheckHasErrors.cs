/*
 * Pop-up context for marking code check errors that shows an error count and lets the user accept
 * or cancel. Both commands record the choice in Accepted and hide the pop-up, so the caller reads
 * Accepted after the pop-up closes; it stays false until Accept runs.
 */
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.ViewModel;

namespace Brivevex.Wpf.Types
{
    public class KM_CheckHasErrors : PopUpContextBase
    {
        public string Title => "Ошибки проверки Кодов маркировки";

        public bool Accepted { get; private set; }

        private int m_ErrorsCount = 0;
        public int ErrorsCount
        {
            get { return m_ErrorsCount; }
            set
            {
                if (m_ErrorsCount == value)
                    return;

                m_ErrorsCount = value;
                OnPropertyChanged();
            }
        }

        #region ctor
        public KM_CheckHasErrors() : base(true) { }
        #endregion

        #region Commands
        /// <summary>
        /// A new command is created on each read; both commands close the same pop-up through
        /// App.HidePopUp.
        /// </summary>
        public ActionCommand CancelCommand => new ActionCommand(Cancel);

        private void Cancel()
        {
            Accepted = false;
            App.HidePopUp();
        }

        public ActionCommand AcceptCommand => new ActionCommand(Accept);

        private void Accept()
        {
            Accepted = true;
            App.HidePopUp();
        }
        #endregion
    }
}
