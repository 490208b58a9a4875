/*
 * Runs a synchronization in stages: it reads contacts from the source and maps them with the
 * number converters. It then opens the destination, saves that same list and closes it. Each
 * public operation catches every exception and turns it into a SyncStatus through
 * MapExceptionToSyncReturn, so callers read results instead of catching. The source, destination,
 * mapper and cancel hook come in through the constructor and are never replaced.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Threading;
using log4net;
using Zalvelor.Globals;

namespace Zalvelor.Controller
{
    public class SyncController : ISyncController
    {
        /// <summary>
        /// A fixed logger name lets user-facing progress lines be routed apart from the diagnostic
        /// class logger below.
        /// </summary>
        private static readonly ILog guiLog = LogManager.GetLogger("PublicLog.SyncController");
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly CancelCheck cancelCheck;
        private readonly ISyncDestination syncDestination;
        private readonly IContactMapper contactMapper;
        private readonly ISyncSource syncSource;

        public SyncController(ISyncSource syncSource, ISyncDestination syncDestination, IContactMapper contactMapper, CancelCheck cancelCheck)
        {
            this.syncSource = syncSource;
            this.syncDestination = syncDestination;
            this.contactMapper = contactMapper;
            this.cancelCheck = cancelCheck;
        }

        public ISyncSource SyncSource { get { return syncSource; } }
        public ISyncDestination SyncDestination { get { return syncDestination; } }
        public IContactMapper ContactMapper { get { return contactMapper; } }
        public CancelCheck CancelCheck { get { return cancelCheck; } }
        
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public SyncStatus DoTheJob(SyncSettings settings, IEnumerable<INumberConverter> converters)
        {
            try
            {
                var trialMode = settings.IsTrialLicense ? "Trial mode." : string.Empty;
                guiLog.InfoFormat("Start retrieving contacts from the source. Source type: {0}. {1}",
                    settings.SyncType, trialMode);
                // Called before each stage; whatever it throws is caught below and mapped like any
                // other exception.
                CancelCheck.CheckCancel();
                var sourceContacts = syncSource.GetSyncElements(settings);
                // A null list is treated as a system error and comes back as an Error status
                // through the catch.
                if (sourceContacts == null)
                {
                    log.Error("Null list from GetSyncElements method.");
                    throw new ZalvelorApplicationException("System error.");
                }

                CancelCheck.CheckCancel();
                // With no contacts, the mapper and destination are never touched and a Success
                // status with count 0 is returned.
                if (sourceContacts.Count == 0)
                {
                    guiLog.Info("No contacts recieved. Exit synchronization.");
                    return new SyncStatus(0);
                }
                guiLog.InfoFormat("Received {0} {1} contacts.", sourceContacts.Count, settings.SyncType);

                CancelCheck.CheckCancel();
                // The mapper returns nothing, so Save below receives the same list it changed.
                ContactMapper.DoMapping(sourceContacts, converters);

                CancelCheck.CheckCancel();
                guiLog.Info("Initialize connection to Skype. Please allow Zalvelor to access Skype. Find more help on http://help.example/stepbystep#SkypeConnect");
                SyncDestination.Init(settings);
                // Close sits in finally, so once Init succeeds it runs even if the cancel check or
                // Save throws. If Init itself throws, Close is not called.
                try
                {
                    CancelCheck.CheckCancel();
                    guiLog.Info("Add contacts to Skype.");
                    SyncDestination.Save(sourceContacts);
                }
                finally
                {
                    SyncDestination.Close();
                }

                return new SyncStatus(0);
            }
            catch (Exception ex)
            {
                return MapExceptionToSyncReturn(ex);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        private static SyncStatus MapExceptionToSyncReturn(Exception ex)
        {
            // Order matters: cancellation wins over everything, including an exception whose
            // message contains that code text. Authentication comes next, then application errors,
            // then anything else.
            if (ex as ZalvelorCancelException != null || ex as ThreadInterruptedException != null || ex as ThreadAbortException != null ||
                ex.Message.Contains("0x80131519"))
            {
                log.Debug("Receive canceled exception: ", ex);
                // The two-argument constructor leaves ShowLog false, here and for the
                // authentication result below.
                return new SyncStatus(SyncReturnType.CanceledByUser, "Operation was canceled.");
            }

            if (ex is ZalvelorAuthenticationException)
            {
                log.Debug(ex);
                return new SyncStatus(SyncReturnType.InvalidUserNamePassword,
                    "Invalid user name or password.");
            }

            string errorMessage;
            // Application exceptions log at Info and keep their own message unless they ask for
            // the support text. Any other exception logs at Error and always gets it. For example,
            // a message "Timeout" becomes "An error during synchronization: Timeout." followed by
            // the support sentence.
            if (ex as ZalvelorApplicationException != null)
            {
                log.Info(ex);

                var addContactSupportMsg = ((ZalvelorApplicationException)ex).AddContactSupportMessage;
                errorMessage = addContactSupportMsg ? CreatePublicMessage(ex) : ex.Message;
            }
            else
            {
                log.Error(ex);

                errorMessage = CreatePublicMessage(ex);
            }

            // Every error path ends here with ShowLog set to true.
            return new SyncStatus(SyncReturnType.Error, errorMessage, true);
        }

        private static string CreatePublicMessage(Exception ex)
        {
            const string pattern = "An error during synchronization: {0}. {1}";
            return string.Format(Constants.LogFormatProvider, pattern,
                ex.Message, "Please contact Zalvelor support on http://help.example/support." );
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public SyncStatus CheckAuthentication(SyncSettings settings)
        {
            // Authentication is tested by fetching the whole contact list; a null list fails at
            // Count and comes back as a generic Error status.
            try
            {
                guiLog.InfoFormat("Retrieve contacts from the source. Source type: {0}", settings.SyncType);
                var contacts = SyncSource.GetSyncElements(settings);
                guiLog.InfoFormat("Received {0} contacts.", contacts.Count);

                // A Success status carrying the fetched contacts and their count.
                return new SyncStatus(contacts.Count) { SourceContacts = contacts };
            }
            catch (Exception ex)
            {
                return MapExceptionToSyncReturn(ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public SyncStatus LoadGroups(SyncSettings settings)
        {
            try
            {
                guiLog.InfoFormat("Retrieve contacts from the source. Source type: {0}", settings.SyncType);
                var groups = SyncSource.FetchGroups(settings);
                // A null list returns an Error status directly without throwing; an empty list is
                // still a success with count 0.
                if (groups == null)
                {
                    log.Error("Group list must not be empty.");
                    return new SyncStatus(SyncReturnType.Error,
                        "Internal error. Please contact Zalvelor support on http://help.example/support.", true);
                }

                guiLog.InfoFormat("Received {0} groups.", groups.Count);
                return new SyncStatusGroups(groups);
            }
            catch (Exception ex)
            {
                return MapExceptionToSyncReturn(ex);
            }
        }
    }
}
