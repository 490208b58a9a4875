/*
 * Runs one synchronization at a time on a dedicated STA worker thread and reports its progress and
 * outcome through events. StartSyncThread claims the run under a lock and starts the thread, which
 * executes StartSynchronization. That method looks up the named connection, saves a
 * synchronization id and subscribes to the shared log appender. It then builds the sync settings
 * and number converters and hands them to the controller resolved for the sync type. Log messages
 * caught during the run become colored ProgressChangedEvent reports. StartSynchronization's
 * finally block clears the running flag and raises ProgressFinishedEvent, and Cancel signals the
 * controller's CancelCheck and interrupts the worker.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Reflection;
using System.Threading;
using log4net;
using log4net.Core;
using Zalvelor.Controller;
using Zalvelor.Enablers;
using Zalvelor.Globals;
using Zalvelor.GuiComponents.SyncHelpers;

namespace Zalvelor.GuiComponents
{
    public class SyncStarter : ISyncStarter
    {
        /// <summary>
        /// Logger whose name carries the "PublicLog." prefix, used for the messages meant for the
        /// user; log holds internal details and exception traces.
        /// </summary>
        private static readonly ILog guiLog = LogManager.GetLogger("PublicLog." + MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Both events are raised on whichever thread runs StartSynchronization, normally the
        /// worker thread, and not on the thread that called StartSyncThread.
        /// </summary>
        public event SyncProgressChangedEventHandler ProgressChangedEvent;
        public event SyncProgressFinishedEventHandler ProgressFinishedEvent;
        private readonly ISettingsHelper settingsHelper;
        private readonly ISyncControllerFactory syncControllerFactory;
        /// <summary>
        /// Taken from the sync controller during a run so Cancel can reach it; it stays null until
        /// the controller is resolved.
        /// </summary>
        private CancelCheck cancelCheck;
        /// <summary>
        /// Set under the lock in StartSyncThread and cleared in StartSynchronization's finally
        /// block; it stops this instance from starting a second concurrent run.
        /// </summary>
        private bool isStarted;
        /// <summary>
        /// The last worker thread started; Cancel interrupts it.
        /// </summary>
        private Thread thread;
        private readonly ISourceSpecificsContainer sourceSpecificsContainer;

        public SyncStarter(ISettingsHelper settingsHelper, ISyncControllerFactory syncControllerFactory, ISourceSpecificsContainer sourceSpecificsContainer)
        {
            this.sourceSpecificsContainer = sourceSpecificsContainer;
            this.settingsHelper = settingsHelper;
            this.syncControllerFactory = syncControllerFactory;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void StartSyncThread(string connectionName, bool isTrial, bool isFirstStart)
        {
            try
            {
                // The check and the set happen together under the lock, so two concurrent calls
                // cannot both get past this point.
                lock(this)
                {
                    if (isStarted)
                    {
                        guiLog.Warn("Synchronization process is already running. Can not start the synchronization.");
                        return;
                    }
                    // Synchronization id can not be set in GUI thread
                    isStarted = true;
                }

                // Captured here, on the calling thread, because SynchronizationContext.Current on
                // a newly created thread is null. The captured value is passed on to
                // SyncSettings.SyncContext.
                SynchronizationContext syncCtx = SynchronizationContext.Current;
                thread = new Thread(delegate(object data) { StartSynchronization(connectionName, isTrial, isFirstStart, syncCtx); });

                //Thread Synchronization technology need to know if COM 
                // object is creating on STA thread or MTA thread.
                //
                //Single Thread Apartment => STA => Synchronous use
                //Multiple Thread Apartment => MTA => Asynchronous.
                //If we would want to using Outlook from our thread 
                //the thread must be STA.
                thread.SetApartmentState(ApartmentState.STA);

                thread.Start();
            }
            catch (Exception e)
            {
                guiLog.Error("Internal error during sycnronization: " + e.Message);
                log.Error("Exception in StartSynchronization", e);
            }
        }


        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public bool StartSynchronization(string connectionName, bool isTrial, bool isFirstStart, SynchronizationContext syncCtx)
        {
            bool result = false;
            try
            {
                SourceConnection connection = FindConnectionSettingsByName(connectionName);

                // Sets connection.SynchronizationId and UserSettings.DefaultConnectionName 
                // and saves to user settings file.
                // It must be set before sync is running because of logging
                UpdateUserSettings(connection);

                // We have to reload settings object since it can be changed (in update operation above)
                connection = FindConnectionSettingsByName(connectionName);

                // Set role as listner for logging event
                HookupOnFireEvent(true);

                // The source type selects which BaseSourceSpecific object prepares the settings
                // for this connection and later updates it.
                SourceType sourceType = connection.TryToParseSourceType();
                BaseSourceSpecific sourceSettingsHelper = sourceSpecificsContainer[sourceType];

                // Invoke Sync Started
                sourceSettingsHelper.SynchronizationStarted(); 
                SyncSettings settings = sourceSettingsHelper.InitSettings(connection);
                settings.SyncContext = syncCtx; // Sets context
                
                string syncName = settings.SyncType.ToString();
                // The controller is looked up by the text of the SyncType value, so the factory
                // needs a component registered under exactly that name.
                ISyncController syncController = syncControllerFactory.GetObject<ISyncController>(syncName);

                // Stored before DoTheJob runs, so a Cancel arriving during the job can signal it.
                cancelCheck = syncController.CancelCheck;

                ReadOnlyCollection<INumberConverter> converterList = CreateConverters(connection);

                settings.IsTrialLicense = isTrial;
                settings.IsFirstStart = isFirstStart;
                // This is the id that UpdateUserSettings made sure exists and saved earlier in
                // this method.
                settings.SynchronizationId = connection.SynchronizaitonId;
                
                // Run synchronization and take the status
                SyncStatus syncStatus = syncController.DoTheJob(settings, converterList);

                // Handle input status and return true if successful
                result = HandleReturnStatus(syncStatus);
                
                if (result)
                {// Only save when successful or update ids                         
                    // Lets the source-specific helper copy the sync results back into the
                    // connection before saving; nothing is saved after a cancel or an error.
                    sourceSettingsHelper.UpdateSettings(connection, settings);
                    settingsHelper.SaveAndLoadUserSettings();
                }
                return result;
            }
            catch (Exception e)
            {
                guiLog.Error("Internal error during sycnronization: " + e.Message);
                log.Error("Exception in StartSynchronization", e);
                return false;
            }
            finally
            {
                // Remove role as listner for logging event
                HookupOnFireEvent(false);
                // Because of start parameters we can not use lock here
                isStarted = false;

                // Raises event about finished synchronization
                SyncProgressFinishedEventHandler handler = ProgressFinishedEvent;
                // The handler is copied to a local so the null check and the call use the same
                // delegate. It receives false whenever an exception was caught, since result is
                // still false then.
                if (handler != null)
                {
                    handler(result);
                }
            }
        }

        private static bool HandleReturnStatus(SyncStatus syncStatus)
        {
            bool result = false;
            // Error and any unlisted status share the error branch, so a new SyncReturnType value
            // would count as failure.
            switch (syncStatus.ResultStatus)
            {
                case SyncReturnType.Success:
                    result = true;
                    guiLog.Info("Synchronization was successfully finished.");
                    break;
                case SyncReturnType.CanceledByUser:
                    guiLog.Info("Synchronization was canceled by user");
                    break;
                case SyncReturnType.Error:
            	default:
                    guiLog.Error(syncStatus.ErrorMessage);
                    guiLog.Error("Synchronization was not finished.");
                    break;
            }
            return result;
        }

        private SourceConnection FindConnectionSettingsByName(string connectionName)
        {
            // A null or empty name throws here; StartSynchronization catches the exception, logs
            // it and returns false.
            if (string.IsNullOrEmpty(connectionName))
            {
                throw new ZalvelorApplicationException("Empty connection name.");
            }

            SourceConnection connection = settingsHelper.UserSettings.GetConnectionByName(connectionName);
            if (connection == null)
            {
                throw new ZalvelorApplicationException(string.Format(Constants.LogFormatProvider, "Connection name [{0}] not found", connectionName));
            }
            return connection;
        }

        /// <summary>
        /// Saves the settings on every call, even when the id and the default connection name were
        /// already in place.
        /// </summary>
        private void UpdateUserSettings(SourceConnection connection)
        {
            // Some sources (e.g. vCard directory and Google ) need Synchronization ID.
            // Unique synchronization ID must be stored in user settings i.e. for further synchronizations
            // It will be distinguish the source during re-syncing 
            if (string.IsNullOrEmpty(connection.SynchronizaitonId))
            {
                // A new GUID string is generated only when no id is stored, so later runs reuse
                // the same id.
                connection.SynchronizaitonId = Guid.NewGuid().ToString();
            }

            // String IsEmpty doesn't needs to be checked since if is empty result is False
            if (settingsHelper.UserSettings.DefaultConnectionName != connection.Name)
            {
                settingsHelper.UserSettings.DefaultConnectionName = connection.Name;
            }

            // Save Synchronization ID
            settingsHelper.SaveAndLoadUserSettings();
        }

        /// <summary>
        /// Builds the converter list in a fixed order: replace prefix, then append prefix, then
        /// extension removal, each added only when configured. A connection with none of them
        /// configured gets an empty read-only list.
        /// </summary>
        public static ReadOnlyCollection<INumberConverter> CreateConverters(SourceConnection connection)
        {
            List<INumberConverter> converterList = new List<INumberConverter>();
            
            AddOptionalReplaceConverter(converterList, connection.ReplaceConverterSetting);
            AddOptionalAppendConverter(converterList, connection.AppendConverterSetting);
            if (connection.RemovePhoneNumberExtension)
            {
                converterList.Add(new ConverterRemoveExtension());
            }
            return converterList.AsReadOnly();
        }

        private static void AddOptionalAppendConverter(ICollection<INumberConverter> converterList, AppendConverterSetting appendConverterSetting)
        {
            if (appendConverterSetting == null)
            {
                return; // Do nothing
            }
            // An empty Prefix is skipped with a warning rather than adding a converter that
            // appends nothing.
            if (string.IsNullOrEmpty(appendConverterSetting.Prefix))
            {
                log.Warn("Skip AppendConverterSetting filter since Prefix is empty.");
                return;
            }
            converterList.Add(new ConverterAppendPrefix(appendConverterSetting.Prefix));
        }

        private static void AddOptionalReplaceConverter(ICollection<INumberConverter> converterList, ReplaceConverterSetting replaceConverterSetting)
        {
            if (replaceConverterSetting == null)
            {
                return; // Do nothing
            }
            // Both fields are required; if either is null or empty the converter is skipped with a
            // warning.
            if (String.IsNullOrEmpty(replaceConverterSetting.LeadingNumbersToReplace) || String.IsNullOrEmpty(replaceConverterSetting.ReplaceTo))
            {
                log.WarnFormat("Skip INumberConverter filter since one oligatory fields is empty: {0}", replaceConverterSetting);
                return;
            }
            converterList.Add(new ConverterReplacePrefix(replaceConverterSetting.LeadingNumbersToReplace, replaceConverterSetting.ReplaceTo));
        }

        public void Cancel()
        {
            // Reads isStarted without the lock; when no run is active, the call only logs.
            if (!isStarted)
            {
                log.Debug("Synchronization process in not running and can't be canceled");
                return;
            }
            
            // CancelCheck is signalled first so the controller can stop on its own. The interrupt
            // then wakes the worker if it is blocked in a wait, sleep or join; the resulting
            // ThreadInterruptedException, when it escapes DoTheJob, ends the run through the
            // general catch with a false result.
            SafeCancel();
            InterruptThread();
            guiLog.Info("Cancelation is pending.");
        }

        private void InterruptThread()
        {
            thread.Interrupt();
        }

        private void SafeCancel()
        {
            // cancelCheck is null when Cancel arrives before the controller was resolved; in that
            // case only the thread interrupt applies.
            if (cancelCheck == null)
            {
                log.Warn("cancelCheck object is null during Cancel operation");
                return;
            }
            cancelCheck.Cancel();
        }

        /// <summary>
        /// The appender is one shared static instance, so the subscription has to be removed after
        /// each run, as the finally block does. Otherwise this starter would keep receiving every
        /// later log message.
        /// </summary>
        private void HookupOnFireEvent(bool hookOnEvent)
        {
            // Without an appender instance no progress messages are forwarded, but the sync still
            // runs.
            if (SampleAppendersApp.Appender.FireEventAppender.Instance == null)
            {
                log.Warn("Null FireEventAppender.Instance");
                return;
            }
            if (hookOnEvent)
            {
                SampleAppendersApp.Appender.FireEventAppender.Instance.MessageLoggedEvent += FireEventAppender_MessageLoggedEventHandler;
            }
            else
            {
                SampleAppendersApp.Appender.FireEventAppender.Instance.MessageLoggedEvent -= FireEventAppender_MessageLoggedEventHandler;
            }
        }

        private void FireEventAppender_MessageLoggedEventHandler(object sender, SampleAppendersApp.Appender.MessageLoggedEventArgs e)
        {
            LogEvent(e.LoggingEvent.Level, e.LoggingEvent.RenderedMessage);
        }

        /// <summary>
        /// Formats the report as "LEVEL: message", e.g. a Warn entry becomes "WARN: text" in dark
        /// blue. Info and Debug are black, and every other level, including Error and Fatal, is
        /// red.
        /// </summary>
        public void LogEvent(Level level, string message)
        {
            string messageToLog = string.Format(Constants.LogFormatProvider, "{0}: {1}", level, message);
            Color colorToLog = Color.Red;
            if (Level.Info == level || Level.Debug == level)
            {
                colorToLog = Color.Black;
            }
            else if (Level.Warn == level)
            {
                colorToLog = Color.DarkBlue;
            }

            // Copied to a local so the null check and the call see the same delegate.
            SyncProgressChangedEventHandler handler = ProgressChangedEvent;
            if (handler != null)
            {
                handler(new SyncReportProgress(colorToLog, messageToLog));
            }
        }
    }
}
