/*
 * Base view model for pop-ups whose CloseCommand hides the pop-up through App. When built as
 * awaited, it starts a background task that polls every 100 ms until Close or Dispose sets the
 * closed flag, so callers can await WhileNotClosed to learn when the pop-up is gone. When not
 * awaited, WhileNotClosed stays null and closing only hides the pop-up.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Brivevex.Wpf.Controls;
using Brivevex.Wpf.Commands;

namespace Brivevex.Wpf.Types
{
    /// <summary>
    /// База для контекста всплывающего окна, управляющего UI
    /// </summary>
    public abstract class PopUpContextBase : ViewModel.ViewModelBase, IPopUpContext, IDisposable
    {
        private object _closeWindowLocker = new object();
        private bool _closed;
        private readonly bool _isAwaitingPopUp;

        public PopUpContextBase(bool awaited)
        {
            if (awaited)
            {
                _isAwaitingPopUp = true;//Флаг для поведения в Dispose
                WhileNotClosed = Task.Run(() =>
                {
                    // Completion can lag a close by up to one 100 ms poll interval.
                    while (!_closed)
                        System.Threading.Thread.Sleep(100);
                });
            }
        }
        public ActionCommand CloseCommand
        {
            // Each read creates a new command instance.
            get { return new ActionCommand(Close, true); }
        }

        private void Close()
        {
            if (_isAwaitingPopUp)
                lock (_closeWindowLocker)
                {
                    _closed = true;
                }
            App.HidePopUp();
        }

        public Task WhileNotClosed { get; }

        public void Dispose()
        {
            // Dispose ends the wait without hiding the pop-up, so an awaiting caller resumes even
            // if the pop-up was never closed.
            if (_isAwaitingPopUp && _closeWindowLocker != null)
                lock (_closeWindowLocker)
                {
                    _closed = true;
                }
        }
    }
}
