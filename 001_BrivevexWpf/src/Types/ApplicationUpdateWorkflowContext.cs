/*
 * Tracks the application's update workflow for the UI. It creates an update manager over an MSI
 * repository and listens for the manager's new-version event. It exposes the workflow state, the
 * last check result and its time, the download info and the current version as change-notifying
 * properties. When a version is reported, the handler compares it with the last check result and
 * may replace State and LastCheckResult on the WPF dispatcher. Dispose unsubscribes from the
 * manager before disposing it.
 */
using Brivevex.Shared;
using System;
using Brivevex.Wpf.ViewModel;
using Brivevex.DataBase.Remote;
using System.Resources;
using Brivevex.Core;

namespace Brivevex.Wpf.Types
{
    public class ApplicationUpdateWorkflowContext : ViewModelBase, IDisposable
    {
        private UpdateManager m_UpdateManager;

        private readonly Object _StateLocker = new Object();

        private UpdateWorkflowState m_State;
        public UpdateWorkflowState State
        {
            get
            {
                lock (_StateLocker) { return m_State; }
            }
            set
            {
                // The compare-and-set runs under the lock, but PropertyChanged is raised after the
                // lock is released, so handlers never run while holding it. Assigning the same
                // value returns early and raises nothing.
                lock (_StateLocker)
                {
                    if (m_State == value) { return; }
                    m_State = value;
                }
                OnPropertyChanged(nameof(State));
            }
        }

        private CheckApplicationVersionResult m_LastCheckResult;
        public CheckApplicationVersionResult LastCheckResult
        {
            get { return m_LastCheckResult; }
            set
            {
                // Comparison is by reference, since CheckApplicationVersionResult defines no
                // equality. Every new instance therefore counts as a change and also stamps
                // LastCheckTime.
                if (m_LastCheckResult == value) { return; }
                m_LastCheckResult = value;
                OnPropertyChanged(nameof(LastCheckResult));
                // Stamped in local time after the result's own notification. It stays
                // DateTime.MinValue until a result is first assigned.
                LastCheckTime = DateTime.Now;
            }
        }

        private DateTime m_LastCheckTime = DateTime.MinValue;
        public DateTime LastCheckTime
        {
            get { return m_LastCheckTime; }
            private set
            {
                if (m_LastCheckTime == value) { return; }
                m_LastCheckTime = value;
                OnPropertyChanged(nameof(LastCheckTime));
            }
        }

        private DownloadNewVersionResult m_LastDownloadInfo;
        public DownloadNewVersionResult LastDownloadInfo
        {
            get { return m_LastDownloadInfo; }
            set
            {
                if (m_LastDownloadInfo == value) { return; }
                m_LastDownloadInfo = value;
                OnPropertyChanged(nameof(LastDownloadInfo));
            }
        }

        private IVersionInfo m_CurrentVersionInfo;
        public IVersionInfo CurrentVersionInfo
        {
            get { return m_CurrentVersionInfo; }
            set
            {
                if (m_CurrentVersionInfo == value) { return; }
                m_CurrentVersionInfo = value;
                OnPropertyChanged(nameof(CurrentVersionInfo));
            }
        }

        public UpdateManager UpdateManager { get { return m_UpdateManager; } }

        public ApplicationUpdateWorkflowContext()
        {
            var repo = new MsiRepositoryV0();
            m_UpdateManager = new UpdateManager(repo);
            // Subscribes at once, so the handler can run as soon as the manager raises the event;
            // Dispose undoes this.
            SubscribeUpdatesChecking(m_UpdateManager, true);
        }
        
        private void SubscribeUpdatesChecking(UpdateManager manager, Boolean subscribe)
        {
            if (manager == null) { return; }

            if (subscribe)
            {
                manager.NewVersionDetected += Manager_NewVersionDetected;
            }
            else
            {
                manager.NewVersionDetected -= Manager_NewVersionDetected;
            }
        }

        /// <summary>
        /// Decides from the last check result, not from State, whether to report. Downloading and
        /// Downloaded always suppress the report, HasNew suppresses it only for the same version,
        /// and UnKnown, Actual or no result let it through. Example: the last result is HasNew with
        /// version X; an event for X returns, while an event for Y replaces the result with Y.
        /// </summary>
        private void Manager_NewVersionDetected(IVersionInfo versionInfo)
        {
            var r = LastCheckResult;
            if (r != null)
            {
                switch (r.Result)
                {
                    case UpdateWorkflowState.UnKnown:
                        break;
                    case UpdateWorkflowState.Actual:
                        break;
                    case UpdateWorkflowState.HasNew:
                        {
                            // Если с прошлой версии ничего не изменилось, то не считать что появилась новая версия
                            if (r.NewVersionInfo?.Version == versionInfo.Version)
                                return;
                        }
                        break;
                    case UpdateWorkflowState.Downloading:
                    case UpdateWorkflowState.Downloaded:
                        return;
                }
            }

            // Dispatcher.Invoke is synchronous, so the raising thread waits while the UI thread
            // sets State and then LastCheckResult.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                State = UpdateWorkflowState.HasNew;
                LastCheckResult = new CheckApplicationVersionResult(UpdateWorkflowState.HasNew, versionInfo);
            });
        }

        /// <summary>
        /// Any exception is logged, and a failure inside logging is swallowed too, so Dispose does
        /// not throw.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (m_UpdateManager != null)
                {
                    SubscribeUpdatesChecking(m_UpdateManager, false);
                    m_UpdateManager.Dispose();
                }
            }
            catch (Exception ex)
            {
                try { App.LogException(ex, "UpdateContext disposing exception", nameof(Dispose)); } catch { }
            }
        }
    }

    /// <summary>
    /// Immutable pair of a workflow state and the version it refers to. The debugger shows only the
    /// state.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{DebugDisplay()}")]
    public class CheckApplicationVersionResult
    {
        public UpdateWorkflowState Result { get; private set; }
        public IVersionInfo NewVersionInfo { get; private set; }

        public CheckApplicationVersionResult(UpdateWorkflowState result, IVersionInfo newVersionInfo)
        {
            Result = result;
            NewVersionInfo = newVersionInfo;
        }

        private string DebugDisplay()
        {
            return Result.ToString();
        }
    }
}
