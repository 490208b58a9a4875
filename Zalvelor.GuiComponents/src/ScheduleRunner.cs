/*
 * Starts and stops the background thread that runs the schedule executor's watching loop.
 * ApplicationStarted starts it only when scheduled import is enabled in the user settings, and
 * StopExecutionThread interrupts the thread, aborting it if needed. Both paths take the same lock,
 * and the thread field is null whenever no thread is tracked.
 */
using System.Reflection;
using System.Threading;
using log4net;

namespace Zalvelor.GuiComponents
{
    public class ScheduleRunner
    {
        private readonly IScheduleExecutor executor;
        private readonly ISettingsHelper settingsHelper;
        private Thread executionThread;

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public ScheduleRunner(IScheduleExecutor executor, ISettingsHelper settingsHelper)
        {
            this.executor = executor;
            this.settingsHelper = settingsHelper;
        }

        public void ApplicationStarted()
        {
            if (settingsHelper.UserSettings.ScheduledImportEnabled)
            {
                StartExecutionThread();
            }
        }

        private void StartExecutionThread()
        {
            lock (this)
            {
                // A second start while a thread is tracked only logs a warning, so one runner
                // tracks at most one watcher.
                if (null != executionThread)
                {
                    log.Warn("Execution thread is already running.");
                    return;
                }

                executionThread = new Thread(data => executor.RunWatching());
                executionThread.Start();
            }
        }

        public void StopExecutionThread()
        {
            lock (this)
            {
                if (null == executionThread)
                {
                    return;
                }

                executionThread.Interrupt();
                // Waits up to one second for the interrupted thread to end before falling back to
                // Abort, which also gets one second.
                if (!executionThread.Join(1000))
                {
                    log.Warn("Thread failed to interupt");
                    executionThread.Abort();
                    if (!executionThread.Join(1000))
                    {
                        log.Error("Thread failed to abort");
                    }
                }
                // Cleared even if the thread did not end, so a later start creates a new thread.
                executionThread = null;
            }
        }
    }
}
