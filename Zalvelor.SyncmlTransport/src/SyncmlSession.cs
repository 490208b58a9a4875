/*
 * Holds the client side of one SyncML session and builds and checks its packets. Calls must run in
 * order: initialization packet, initialization response, then pairs of sync packet and sync
 * response. The order matters because the initialization response supplies the server's sync type,
 * next anchor and Alert command ID that each sync packet acknowledges. Every prepared packet takes
 * the next message ID from a shared counter plus the fixed session ID, and a RespURI in any
 * response replaces the URL for later packets. Rejections are thrown as SyncmlSyncException with a
 * type for the caller to map.
 */
using System;
using System.Reflection;

namespace Zalvelor.SyncmlTransport
{
    public class SyncmlSession
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        #region Fields
        /// <summary>
        /// Fixed local database URI, sent as the Alert and Sync source and as the TargetRef of the
        /// Alert status.
        /// </summary>
        private const string SourceContactsDb = @".\contacts";
        /// <summary>
        /// Generated once per instance, so every packet of the session carries the same session ID.
        /// </summary>
        private readonly string sessionId = Guid.NewGuid().ToString();
        private string lastAnchor;
        private int msgCount;
        private string nextAnchor;
        /// <summary>
        /// Together with serverAlertCmdId, this is filled from the server's Alert in the
        /// initialization reply and echoed in every sync packet's Alert status.
        /// </summary>
        private string serverContactsNextAnchor = string.Empty;
        private int serverAlertCmdId;
        private string sourceLocUri;
        private string targetContactsDb;
        private Uri url;
        private int syncType = SyncmlConstants.SyncTypeSlowSync;
        #endregion

        #region Properties
        public string LastAnchor
        {
            get { return lastAnchor; }
            set { lastAnchor = value; }
        }
        public int MsgCount
        {
            get { return msgCount; }
            set { msgCount = value; }
        }
        public string NextAnchor
        {
            get { return nextAnchor; }
            set { nextAnchor = value; }
        }
        public int ServerAlertCmdId
        {
            get { return serverAlertCmdId; }
            set { serverAlertCmdId = value; }
        }
        public string ServerContactsNextAnchor
        {
            get { return serverContactsNextAnchor; }
            set { serverContactsNextAnchor = value; }
        }
        public string SourceLocUri
        {
            get { return sourceLocUri; }
            set { sourceLocUri = value; }
        }
        public string TargetContactsDb
        {
            get { return targetContactsDb; }
            set { targetContactsDb = value; }
        }
        public Uri Url
        {
            get { return url; }
            set { url = value; }
        }

        #region Control flow
        #region Control flow - Preparation methods.
        /// <summary>
        /// Builds the first packet. It carries the credentials, an Alert with the current sync type
        /// and both anchors, a Put, and a Get for the server's device information, and it is marked
        /// final. Url must be set first, because the base packet reads it.
        /// </summary>
        public SyncmlPacket PrepareInitializationPacket(string userName, string password)
        {
            var packet = PrepareBasePacketInternal();

            packet.Header.IsInitialization = true;
            packet.Header.UserName = userName;
            packet.Header.Password = password;

            packet.IsFinal = true;

            Alert alert = new Alert();
            alert.Data = syncType;
            alert.TargetLocalUri = targetContactsDb;
            alert.SourceLocalUri = SourceContactsDb;
            alert.LastAnchor = lastAnchor;
            alert.NextAnchor = nextAnchor;
            packet.SyncBodyItems.Add(alert);

            packet.SyncBodyItems.Add(new Put(sourceLocUri, SourceContactsDb));

            packet.SyncBodyItems.Add(new Get());

            return packet;
        }

        /// <summary>
        /// Builds a final sync packet that acknowledges the server's header and Alert with 200. It
        /// also holds a Sync naming both databases but no Add items.
        /// </summary>
        public SyncmlPacket PrepareSyncPacket()
        {
            SyncmlPacket packet = PrepareBasePacketInternal();
            packet.IsFinal = true;

            // msgCount was just raised for this packet, so this points at the previous message:
            // the initialization packet took ID 1, this packet is ID 2 and MsgRef is 1.
            int msgRef = msgCount - 1;

            Status status = new Status();
            status.MsgRef = msgRef;
            // The header status refers to command 0, with the local source URI as TargetRef and
            // the current server URL as SourceRef.
            status.CmdRef = 0;
            status.Cmd = "SyncHdr";
            status.TargetRef = sourceLocUri;
            status.SourceRef = url.ToString();
            // Acknowledges the server's header with a plain OK.
            status.Data = 200;
            packet.SyncBodyItems.Add(status);

            status = new Status();
            status.MsgRef = msgRef;
            status.CmdRef = serverAlertCmdId;
            status.Cmd = "Alert";
            status.TargetRef = SourceContactsDb;
            status.SourceRef = targetContactsDb;
            status.Data = 200;
            // When not null, the server's next anchor is written back inside this status as an
            // Item/Data/Anchor/Next element.
            status.NextAnchor = serverContactsNextAnchor;
            packet.SyncBodyItems.Add(status);

            Sync sync = new Sync();
            sync.TargetLocalUri = targetContactsDb;
            sync.SourceLocalUri = SourceContactsDb;

            packet.SyncBodyItems.Add(sync);

            return packet;
        }

        /// <summary>
        /// Shared by both builders. Each call uses up one message ID even if the packet is never
        /// sent.
        /// </summary>
        private SyncmlPacket PrepareBasePacketInternal()
        {
            var packet = new SyncmlPacket();
            packet.TargetUri = url.ToString();

            packet.Header.SourceLocUri = sourceLocUri;
            packet.Header.SessionId = sessionId;
            packet.Header.MessageId = ++msgCount;
            return packet;
        }
        #endregion

        #region Control flow - Parse methods.
        /// <summary>
        /// Checks the initialization reply and throws at the first failure: missing header or
        /// header status, header status other than 212, missing Alert status, Alert status 404, a
        /// numeric Alert status other than 200 and 508, or a missing Alert command. On success it
        /// stores the server's sync type, next anchor and Alert command ID.
        /// </summary>
        public void InterpretInitializationResponse(SyncmlPacket packet)
        {
            SyncmlHeader header = packet.Header;
            if (header == null)
            {
                log.DebugFormat("No SyncHdr in server response: \n{0}", packet);
                throw new SyncmlSyncException(ExceptionType.InvalidContent);
            }
            if (!string.IsNullOrEmpty(header.RespUri))
            {
                log.Debug("RespURI from packet: " + header.RespUri);
                // new Uri throws UriFormatException for malformed text, which is not a
                // SyncmlSyncException.
                url = new Uri(header.RespUri);
                log.DebugFormat("New URL: [{0}]", url);
            }
            Status headerStatus = packet.GetStatusByCmd("SyncHdr");
            if (headerStatus == null)
            {
                log.Error("Empty Header Status in response packet. Invalid response.");
                throw new SyncmlSyncException(ExceptionType.InvalidContent);
            }
            // Here the header must be acknowledged with 212, while sync replies require 200; a
            // missing value also counts as rejection.
            if ((212 != headerStatus.Data) || (!headerStatus.Data.HasValue))
            {
                log.InfoFormat("Server reject authentication with Status Data: {0}", headerStatus.Data);
                throw new SyncmlSyncException(ExceptionType.AuthenticationError);
            }

            // 404 marks the database as invalid; 508 is accepted.
            Status alertStatus = packet.GetStatusByCmd("Alert");
            if (alertStatus == null)
            {
                log.Error("Empty Alert Status in response packet. Invalid response.");
                throw new SyncmlSyncException(ExceptionType.InvalidContent);
            }
            if ((404 == alertStatus.Data) && (alertStatus.Data.HasValue))
            {
                log.Info("Server reject alert command with invalid database code");
                throw new SyncmlSyncException(ExceptionType.InvalidDatabase);
            }
            if ((508 == alertStatus.Data) && (alertStatus.Data.HasValue))
            {
                log.Info("Server insist on server refresh.");
            }
            else
                if ((alertStatus.Data) != 200 && (alertStatus.Data.HasValue))
                {
                    log.InfoFormat("Server reject alert command with Status Data: {0}", alertStatus.Data);
                    throw new SyncmlSyncException(ExceptionType.InvalidContent);
                }

            // The Results reply to the Get is optional and only logged.
            Results results = packet.GetFirstBodyItem<Results>();
            if (results != null)
            {
                DeviceInformation devInf = new DeviceInformation(results.Data);
                log.InfoFormat("Server DeviceInformation: Man:{0}, Mod:{1}", devInf.Man, devInf.Mod);
            }


            Alert alert = packet.GetFirstBodyItem<Alert>();
            if (alert == null)
            {
                log.DebugFormat("No Alert command in server response: \n{0}", packet);
                throw new SyncmlSyncException(ExceptionType.InvalidContent);
            }

            int serverSyncType = alert.Data;
            // Zero or negative values keep the requested type. If the session asked for slow sync
            // and the server answers with another positive type, that type is used from then on.
            if (0 < alert.Data && serverSyncType != syncType)
            {
                log.DebugFormat("Server insist on different sync type. Requested: {0}, Server response with: {1}",
                                syncType, serverSyncType);
                syncType = serverSyncType;
            }

            // CmdId is 0 when the Alert had no CmdID or an unparsable one, and that 0 is then sent
            // as the Alert status CmdRef.
            serverContactsNextAnchor = alert.NextAnchor;
            serverAlertCmdId = alert.CmdId;
            
            // A non-final reply is only logged, and the caller still moves on to the sync phase.
            if (!packet.IsFinal)
            {
                log.Warn("Received initialization packet is not final! Need more request.");
            }
        }

        /// <summary>
        /// Checks one sync reply and returns its Sync command. The header status must be 200, and
        /// so must the Sync status when checkSyncStatus is set. A missing Sync throws
        /// InvalidContent, and IsFinal is left to the caller.
        /// </summary>
        public Sync InterpretSyncResponse(SyncmlPacket packet, bool checkSyncStatus)
        {
            SyncmlHeader header = packet.Header;
            if (header == null)
            {
                log.ErrorFormat("No SyncHdr in server response: \n{0}", packet);
                throw new SyncmlSyncException(ExceptionType.InvalidContent);
            }

            if (!string.IsNullOrEmpty(header.RespUri))
            {
                log.Debug("RespURI from packet: " + header.RespUri);
                url = new Uri(header.RespUri);
                log.DebugFormat("New URL: [{0}]", url);
            }

            Status headerStatus = packet.GetStatusByCmd("SyncHdr");
            if (headerStatus == null)
            {
                log.ErrorFormat("Server response does not contain required elemet [{0}]. Packet content: {1}", "SyncHdr", packet);
                throw new SyncmlSyncException(ExceptionType.InvalidContent);
            }

            if ((200 != headerStatus.Data) || (!headerStatus.Data.HasValue))
            {
                log.ErrorFormat("Server reject authentication with Status Data: {0}", headerStatus.Data);
                throw new SyncmlSyncException(ExceptionType.AuthenticationError);
            }

            // A failed Sync status is reported as AuthenticationError, the same type as a rejected
            // header.
            if (checkSyncStatus)
            {
                Status syncStatus = packet.GetStatusByCmd("Sync");
                if (syncStatus == null)
                {
                    log.ErrorFormat("Server response does not contain required elemet [{0}]. Packet content: {1}", "Sync", packet);
                    throw new SyncmlSyncException(ExceptionType.InvalidContent);
                }
                if ((200 != syncStatus.Data) || (!syncStatus.Data.HasValue))
                {
                    log.ErrorFormat("Server reject authentication with Status Data: {0}", syncStatus.Data);
                    throw new SyncmlSyncException(ExceptionType.AuthenticationError);
                }
            }

            Sync sync = packet.GetFirstBodyItem<Sync>();
            if (sync == null)
            {
                log.DebugFormat("No Sync in server response: \n{0}", packet);
                throw new SyncmlSyncException(ExceptionType.InvalidContent);
            }

            if (!packet.IsFinal)
            {
                log.Info("Received packet is not final. Need more request.");
            }
            else
            {
                log.Info("Final packet");
            }
            return sync;
        }
        #endregion
        #endregion
        #endregion
    }
}
