/*
 * Runs a one-way refresh that downloads contacts from a SyncML server. SyncmlSetting carries the
 * URL, credentials and database names into a new SyncmlSession. The manager sends the session's
 * initialization packet through the IHttpSender, lets the session check the reply, then repeats
 * sync packets until a response is marked final. Add items of a vCard type in each Sync response
 * become VCardContact objects gathered into one list, and SyncmlSyncException failures are mapped
 * to application exceptions by type and by whether initialization had passed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Zalvelor.Globals;
using Zalvelor.SyncmlTransport.VCard;
using log4net;

namespace Zalvelor.SyncmlTransport
{
    /// <summary>
    /// Plain holder with no validation; DoServerRefresh copies Url, TargetContactDb and
    /// SourceLocUri into the session and passes UserName and Password only to the initialization
    /// packet.
    /// </summary>
    public class SyncmlSetting
    {
        private Uri url;

        /// <summary>
        /// Address of remote SyncML server.
        /// </summary>
        public Uri Url
        {
            get { return url; }
            set { url = value; }
        }

        private string userName;

        /// <summary>
        /// User name for SyncML Server account.
        /// </summary>
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        private string password;

        /// <summary>
        /// Password for SyncML Server account.
        /// </summary>
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        private string sourceLocUri;

        /// <summary>
        /// Source LocUri
        /// </summary>
        public string SourceLocUri
        {
            get { return sourceLocUri; }
            set { sourceLocUri = value; }
        }

        private string targetContactDb;

        public string TargetContactDb
        {
            get { return targetContactDb; }
            set { targetContactDb = value; }
        }
    }

    /// <summary>
    /// Manages the SyncML data transfer.
    /// </summary>
    public class SyncmlManager : ISyncmlManager
    {
        /// <summary>
        /// ParseVCards writes a short warning without the contact data here, while the class logger
        /// gets the data and the exception.
        /// </summary>
        private static readonly ILog guiLog = LogManager.GetLogger("PublicLog.SyncmlManager");
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        private readonly CancelCheck cancelCheck;
        private readonly IHttpSender httpSender;

        public SyncmlManager(IHttpSender httpSender, CancelCheck cancelCheck)
        {
            this.httpSender = httpSender;
            this.cancelCheck = cancelCheck;
        }

        /// <summary>
        /// Gets the instance of underlying IHttpSender.
        /// </summary>
        public IHttpSender HttpSender
        {
            get { return httpSender; }
        }

        public CancelCheck CancelCheck
        {
            get { return cancelCheck; }
        }

        /// <summary>
        /// Returns every vCard contact the server sends. The session lives only for this call, so
        /// each call gets a new session ID and starts message IDs at 1.
        /// </summary>
        public IList<VCardContact> DoServerRefresh(SyncmlSetting setting)
        {
            bool aSessionStarted = false;
            try
            {
                // The current UTC time in the sortable "s" pattern, yyyy-MM-ddTHH:mm:ss, is sent
                // as the next anchor in the initialization Alert.
                string nextAchor = DateTime.Now.ToUniversalTime().ToString("s");
                SyncmlSession session = new SyncmlSession();
                session.Url = setting.Url;
                session.TargetContactsDb = setting.TargetContactDb;
                session.SourceLocUri = setting.SourceLocUri;
                session.LastAnchor = "0"; // Don't use anchor concept
                session.NextAnchor = nextAchor;
                CancelCheck.CheckCancel();

                SyncmlPacket packet = session.PrepareInitializationPacket(setting.UserName, setting.Password);
                log.Debug("Send initialization packet");
                SyncmlPacket response = HttpSender.SendPacket(packet, session.Url);

                log.Debug("Get initialization response");
                session.InterpretInitializationResponse(response);
                // Set only after the initialization reply passed every check, so an authentication
                // error thrown by that check maps to a login failure, while one from a later sync
                // reply does not.
                aSessionStarted = true;
                
                List<VCardContact> contacts = new List<VCardContact>();
                
                // Only the first sync reply must carry a Status for the Sync command; later
                // replies in the loop skip that check.
                bool checkSyncStatus = true;
                do
                {
                    CancelCheck.CheckCancel();
                    SyncmlPacket packeToSend = session.PrepareSyncPacket();
                    log.Debug("Send sync packet");
                    response = HttpSender.SendPacket(packeToSend, session.Url);

                    log.Debug("Get sync response");
                    CancelCheck.CheckCancel();
                    Sync sync = session.InterpretSyncResponse(response, checkSyncStatus);
                    checkSyncStatus = false;

                    contacts.AddRange(ParseVCards(sync));
                } while (!response.IsFinal);
                return contacts;
            }
            catch (SyncmlSyncException ex)
            {
                // Only SyncmlSyncException is caught, and other exceptions leave the method
                // unchanged. An invalid database is also logged with the settings used.
                if (ExceptionType.InvalidDatabase == ex.ExceptionType)
                {
                    log.InfoFormat(
                        "Invalid Contacts Database error. Used contact database: [{0}], url:[{1}]",
                        setting.TargetContactDb, setting.Url);
                }

                throw MapToExternalException(ex, setting, aSessionStarted);
            }
        }

        /// <summary>
        /// Items of other types are skipped without a log entry, and an item whose parse throws is
        /// logged and skipped, so one bad contact does not end the download.
        /// </summary>
        private static List<VCardContact> ParseVCards(Sync sync)
        {
            List<VCardContact> result = new List<VCardContact>();
            foreach (Add add in sync.AddsList)
            {
                try
                {
                    // The type comparison is exact and case-sensitive, so "TEXT/VCARD" would be
                    // skipped.
                    if (("text/x-vcard" == add.ItemType) || ("text/vcard" == add.ItemType))
                    {
                        VCardContact vCard = new VCardContact(add.Data);
                        result.Add(vCard);
                        log.DebugFormat("Load contact: {0}", vCard);
                    }
                }
                catch (Exception ex)
                {
                    log.WarnFormat("A contact cannot be handled: [{0}], Exception: {1}", add.Data, ex);
                    guiLog.Warn("A contact cannot be handled. Please contact Zalvelor support on http://vendor.example/support.");
                }
            }
            return result;
        }

        /// <summary>
        /// Only an authentication failure before initialization passed becomes the
        /// authentication-specific exception. Every other case, unknown types included, becomes a
        /// general application exception wrapping the original.
        /// </summary>
        private static ZalvelorApplicationException MapToExternalException(SyncmlSyncException ex, SyncmlSetting aSetting, bool isInitilaizationPassed)
        {
            string message;
            switch (ex.ExceptionType)
            {
                case ExceptionType.AuthenticationError:
                    // Authentication error on first step is about incorrect username and/or password
                    if (!isInitilaizationPassed)
                    {
                        return new ZalvelorAuthenticationException("Login failed. Please check your username and password.", ex);
                    }
                    message = "Invalid access denied response from SyncML server. Try to retry later.";
                    break;
                case ExceptionType.CommunicationError:
                    // The message uses the configured URL, not a RespURI the session may have
                    // switched to.
                    message = string.Format("Communication error: {0}. Please check source configuration. Used URL: [{1}]", ex.Message, aSetting.Url);
                    break;
                case ExceptionType.InvalidContent:
                    message = "Invalid server response. Please contact Zalvelor support on http://vendor.example/support.";
                    break;
                case ExceptionType.InvalidDatabase:
                    message = "Invalid destination contacts database. Please check your source configuration.";
                    break;
                default:
                    message = "An error during SyncML synchronization. " + ex.Message;
                    break;
            }

            return new ZalvelorApplicationException(message, ex); 
        }
    }
}
