/*
 * Connects to the Skype client through the SKYPE4COM library and sends it blocking text commands
 * to find or create custom groups, add users, and set display names and group membership.
 * InitSkypeConnection must run first: it creates the COM Skype object and the shared Command,
 * starts the attach, and pumps messages until AttachmentStatusEvent records a final status and
 * signals the wait handle. The recorded status then becomes success or an exception. Later methods
 * use the skype and command fields set there, and CloseSkypeConnection releases skype and sets it
 * to null, so another InitSkypeConnection is needed before further use.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using log4net;
using Zalvelor.Globals;
using SKYPE4COMLib;
using TAttachmentStatus = SKYPE4COMLib.TAttachmentStatus;

namespace Zalvelor.Skype
{
	public partial class SkypeHelper : ISkypeHelper
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private Command command;

		public TimeSpan TimeToWaitForAttachment
		{
			get { return timeToWaitForAttachment; }
			set { timeToWaitForAttachment = value; }
		}

		private SKYPE4COMLib.Skype skype;

		/// <summary>
		/// Signalled by AttachmentStatusEvent for success, refusal or unavailability;
		/// WaitUntilTimeout blocks on it.
		/// </summary>
		private readonly ManualResetEvent skypeAttachedEvent = new ManualResetEvent(false);

		private TimeSpan timeToWaitForAttachment = new TimeSpan(0, 0, 60);
		private bool isTimeout;

		/// <summary>
		/// Starts outside the handled status values and is reset to that value by
		/// InitSkypeConnection, so a status from an earlier connection is never reused.
		/// </summary>
		private TAttachmentStatus attachmentStatus = (TAttachmentStatus)(-1);

		public SkypeHelper()
		{
		}

		public SKYPE4COMLib.Skype Skype
		{
			get { return skype; }
		}

		public void InitSkypeConnection(bool openSkypeWindow)
		{
			// A helper used again waits for a new attach: the signal and status of the last one go.
			skypeAttachedEvent.Reset();
			attachmentStatus = (TAttachmentStatus)(-1);
			command = new Command();
			skype = new SKYPE4COMLib.Skype();

			if (!skype.Client.IsRunning || openSkypeWindow)
			{
				skype.Client.Start(false, false);
			}

			// Events are set up before the attach starts, and the status is checked only after the
			// wait ends.
			SetupEvents();
			AsynchronousAttach();			
			WaitUntilTimeout();
			HandleAttachemtStatus();
		}

		/// <summary>
		/// Pumps the message loop between one-second waits, so the attach status event can arrive
		/// on this thread, for about TimeToWaitForAttachment in total.
		/// </summary>
		private void WaitUntilTimeout()
		{
			var timeconnected = false;
			// The loop runs once per started second: 60 seconds allows up to 60 one-second waits,
			// 2.5 allows three, and zero allows none, which counts as a timeout at once.
			for (var i = 0; i < timeToWaitForAttachment.TotalSeconds; i++)
			{
				// DoEvents processes pending messages on this thread between waits, so callbacks
				// carried by those messages can run.
				Application.DoEvents();
				timeconnected = skypeAttachedEvent.WaitOne(1000, false);
				if (timeconnected)
				{
					break;
				}	
			}

			isTimeout = !timeconnected;
		}

		private void HandleAttachemtStatus()
		{
			if (isTimeout)
			{
				throw new SkypeAttachmentTimeoutException();
			}

			// The status read here is the last one AttachmentStatusEvent recorded, which may be
			// later than the status that signalled the wait.
			switch (attachmentStatus)
			{
				case TAttachmentStatus.apiAttachUnknown:
					throw new SkypeAttachmentUnknownException();
				case TAttachmentStatus.apiAttachSuccess:
					return;
				// Neither of these statuses signals the wait, so reaching them here means a later
				// event overwrote a signalling status.
				case TAttachmentStatus.apiAttachPendingAuthorization :
				case TAttachmentStatus.apiAttachAvailable:
					log.ErrorFormat("Unexpected {0} attachment status. Throw SkypeAttachmentUnknownException", attachmentStatus);
					throw new SkypeAttachmentUnknownException();
				case TAttachmentStatus.apiAttachRefused:
					throw new SkypeAttachmentRefusedException();
				case TAttachmentStatus.apiAttachNotAvailable:
					throw new SkypeAttachmentNotAvailableException();
			}
		}

		private void SetupEvents()
		{
			SetEvents(true);
		}

		private void AsynchronousAttach()
		{
			// The second argument false makes Attach return without waiting; the outcome arrives
			// later through AttachmentStatusEvent.
			Skype.Attach(5, false);
		}

		public void CloseSkypeConnection()
		{
			ClearEvents();
			// ReleaseComObject drops the wrapper's reference at once; the forced collection and
			// the finalizer wait then clean up other wrappers still awaiting finalization.
			if (Marshal.IsComObject(Skype)) Marshal.ReleaseComObject(Skype);
			skype = null;

			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
		}
		
		private void ClearEvents()
		{
			SetEvents(false);
		}

		/// <summary>
		/// Records every status, attaches again when a client reports itself available, and signals
		/// the wait only for outcomes that end the attempt. Exceptions are logged and swallowed so
		/// none escapes into the code that raised the event.
		/// </summary>
		private void AttachmentStatusEvent(TAttachmentStatus status)
		{
			try
			{
				log.DebugFormat("AttachmentStatusEvent: {0}", status);
				attachmentStatus = status;

				switch (status)
				{
					//				Attached to Skype
					case TAttachmentStatus.apiAttachSuccess:
						skypeAttachedEvent.Set();
						break;
					//					Trying to discover if any Skype client is up and running
					case TAttachmentStatus.apiAttachAvailable:
						AsynchronousAttach();
						break;
					//					Skype client refused the connect attempt from Zalvelor 
					case TAttachmentStatus.apiAttachRefused:
						skypeAttachedEvent.Set();
						break;
					case TAttachmentStatus.apiAttachNotAvailable:
						skypeAttachedEvent.Set();
						break;
				}
			}
			catch (Exception e)
			{
				log.DebugFormat("Exception during handling status [{0}]: {1}", status, e);
			}
		}

		public int GetOrCreateSyncGroup(string groupName)
		{
			log.DebugFormat("GetOrCreateSyncGroup groupName = {0}", groupName);
			// FindGroup returns 0 when no custom group matches, so 0 is never used as a real group
			// id. The lookup is repeated after CREATE GROUP because the command's reply is not
			// read.
			var syncGroupId = FindGroup(groupName);
			if (syncGroupId == 0)
			{
				log.Debug("Skype group was not found, todo: create a new one");
				SendCommand(string.Format("CREATE GROUP {0}", groupName));

				syncGroupId = FindGroup(groupName);

				if (syncGroupId == 0)
				{
					log.Debug("Zero group id after group creation, throw exception");
					throw new ZalvelorApplicationException("Zero group id after group creation");
				}
			}

			log.DebugFormat("SyncGroupId = {0}", syncGroupId);
			return syncGroupId;
		}

		private int FindGroup(string groupName)
		{
			var customGroups = skype.CustomGroups;

			foreach (Group cg in customGroups)
			{
				// Names compare case-insensitively and the first match wins, so 'Imports' finds an
				// existing 'IMPORTS' group.
				if (groupName.Equals(cg.DisplayName, StringComparison.OrdinalIgnoreCase))
				{
					return cg.Id;
				}
			}

			return 0;
		}

		// returns true, if the user is added; otherwise false (name already exists)
		public bool AddOrUpdateUser(string userName, string userDescription)
		{
			log.DebugFormat("AddOrUpdateUser: userName={0}, userDescription={1}", userName, userDescription);
			// BUDDYHANDLE, BUDDYSTATUS 2 (Add If Not Buddy)
			var commandResult = SendCommand(string.Format(Constants.LogFormatProvider, "SET USER {0} BUDDYSTATUS 2", userName));

			// A reply without the expected layout makes the parser throw SkypeReplyException
			// before any error code is checked.
			var reply = new SkypeCommandReply(commandResult);
			if (reply.IsError)
			{
				// Error 31 becomes false, which SkypeManager reports as a refused name format; any
				// other error code throws.
				if (SkypeErrorCodes.UnknownMessageId == reply.ErrorCode)		// Unknown message ID: {0} 
				{
					return false;
				}

				throw new SkypeCommandExecutionException(string.Format(Constants.LogFormatProvider, "Error during the Skype user addition: {0}", reply));
			}
			return true;
		}

		public void SetDisplayName(string userNumber, string userDescription)
		{
			// Only the command is sent; its reply is not parsed.
			SendCommand(string.Format(Constants.LogFormatProvider, "SET USER {0} DISPLAYNAME {1}", userNumber, userDescription));
		}

		public void SetUserToGroup(string userNumber, int groupId)
		{
			SendCommand(string.Format(Constants.LogFormatProvider, "ALTER GROUP {0} ADDUSER {1}", groupId, userNumber));
		}

		// returns null when user is not exist
		public UserData CheckThatUserExist(string userName)
		{
			log.DebugFormat("CheckThatUserExist username = {0}", userName);

			try
			{
				var contactUser = skype.get_User(userName);		// can raise an exception if there is some unknown user

				// These three buddy statuses mean the handle is not a current contact, so the
				// caller treats the name as new and adds it.
				if (contactUser.BuddyStatus == TBuddyStatus.budUnknown
				    || contactUser.BuddyStatus == TBuddyStatus.budNeverBeenFriend
				    || contactUser.BuddyStatus == TBuddyStatus.budDeletedFriend)
				{
					return null;
				}

				return new UserData(contactUser.DisplayName);
			}
			catch (COMException e)
			{
				if (e.ErrorCode == -2147352567) // Error: User: 0x80040006: Unknown Message ID: 31
				{
					return null;
				}

				// Any other COM error is rethrown with its original stack trace.
				throw;
			}
		}

		// returns opionional reply message
		private string SendCommand(string commandString)
		{
			log.DebugFormat("command = {0}", commandString);

			// The one Command created in InitSkypeConnection is reused, so each call overwrites
			// the previous text, Id and Reply. With Blocking set, Reply holds this command's
			// answer when SendCommand returns.
			command.Command = commandString;
			command.Blocking = true;
			command.Id = 1000;
            skype.SendCommand(command);

			log.DebugFormat("command.Reply = {0}", command.Reply);

			return command.Reply;
		}
	}
}
