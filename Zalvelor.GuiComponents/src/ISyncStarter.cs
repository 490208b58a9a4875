namespace Zalvelor.GuiComponents
{
    public delegate void SyncProgressChangedEventHandler(SyncReportProgress syncReportProgress);
    public delegate void SyncProgressFinishedEventHandler(bool isSuccess);

    /// <summary>
    /// Runs one import on a thread and reports its progress through events.
    /// </summary>
    public interface ISyncStarter
    {
        event SyncProgressChangedEventHandler ProgressChangedEvent;

        event SyncProgressFinishedEventHandler ProgressFinishedEvent;

        /// <summary>
        /// Start thread which executes the synchronization.
        /// </summary>
        /// <param name="connectionName">name of connection to sync</param>
        /// <param name="isTrial">determines if trial mode is on</param>
        void StartSyncThread(string connectionName, bool isTrial, bool isFirstStart);

        void Cancel();
    }
}
