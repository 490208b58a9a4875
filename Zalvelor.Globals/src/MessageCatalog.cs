namespace Zalvelor.Globals
{
	/// <summary>
	/// Zalvelor application message catalog (to provide better localizability of message text)
	/// </summary>
	public static class MessageCatalog
	{
		// 10xx! Network connect errors

		/// <summary>
		/// Warning message that Zyb provider reached end of life
		/// </summary>
		public const string ZybWarningForSynchronization = "Zyb service is substituted by Vodafone 360. Please create a new Vodafone 360 source instead. Read more on http://zalvelor.example/zyb_com_info";

		/// <summary>
		/// Warning message that Zyb provider reached end of life except in source edit
		/// </summary>
		public const string ZybWarningForSourceEdit = "Warning: Zyb service is substituted by Vodafone 360. Please create a new Vodafone 360 source instead. Read more on http://zalvelor.example/zyb_com_info";


		// 11xx! User instructions

		/// <summary>
		/// Message to contact Zalvelor support
		/// </summary>
		public const string ContactSupport = "Please contact Zalvelor support on http://zalvelor.example/support.";


		// 12xx! Errors specific for a special contacts source

		/// <summary>
		/// Message format to log skipped phones
		/// </summary>
		public const string EmptyContactSkipped = "Empty phone number in contact [{0}] was ignored.";

		/// <summary>
		/// Message format to log start
		/// </summary>
		public const string StartRetrieving = "Start retrieving contacts from the source. Source type: {0}. {1}";
		

		/// <summary>
		/// Authentication failed
		/// </summary>
		public const string AuthenticationFailed = "Login failed. Please check your username and password.";


		/// <summary>
		/// Message for unknown connection type
		/// </summary>
		public const string UnknownConnectionType = "Uknown connection type: ";


		/// <summary>
		/// Invalid user name or password message
		/// </summary>
		public const string InvalidUserNamePasswordMessage = "Invalid user name or password.";


		/// <summary>
		/// Operation was canceled
		/// </summary>
		public const string CanceledMessage = "Operation was canceled.";


		/// <summary>
		/// Skype text to notify user that Zalvelor trying to connect to locally running Skype.
		/// </summary>
		public const string SkypeInitConnection = "Initialize connection to Skype. Please allow Zalvelor to access Skype. Find more help on http://zalvelor.example/stepbystep#SkypeConnect";

		/// <summary>
		/// Skype refused the connection attempt from Zalvelor.
		/// </summary>
		public const string SkypeAttachmentRefusedError = "Skype refused connection attempt from Zalvelor. Find more help on http://zalvelor.example/skype-refused";

		/// <summary>
		/// Skype connection timeout message.
		/// </summary>
		public const string SkypeAttachmentTimeoutError = "Zalvelor hasn't got connecton approval from Skype. Please allow Zalvelor to access Skype.";

		/// <summary>
		/// Unknow error during Skype connection initialization.
		/// </summary>
		public const string SkypeAttachmentUnknownError = "Unknown error during Skype connection initialization. Please contact Zalvelor support on http://zalvelor.example/support.";

		/// <summary>
		/// Skype is unavalible.
		/// </summary>
		public const string SkypeAttachmentNotAvailableError = "Skype is unavalible. Please check that Skype is up and running.";


		// Sync errors
		/// <summary>
		/// Text to notify that the sync is not complite.
		/// </summary>
		public const string MsgBoxCloseFormBeforeEndOfSync = "Synchronization process was not finished. Do you want to cancel the synchronization process?";
		

		#region Outlook sync messages.
		/// <summary>
		/// Please select Outlook folder with Contacts type
		/// </summary>
		public const string OutlookSelectCurrentFolderType = "Please select Outlook folder with Contacts type.";

		/// <summary>
		/// Import contact message format.
		/// </summary>
		public const string OutlookImportContacts = "Import contacts from Outlook folder: {0}";

		/// <summary>
		/// Outlook Folder not found message.
		/// </summary>
		public const string OutlookFolderNotFound = "Outlook folder [{0}] was not found. To solve the problem please edit the Source and select appropriate Outlook contacts folder.";


		/// <summary>
		/// Outlook general error.
		/// </summary>
		public const string OutlookGeneralError = "Error during importing contacts from Outlook";

		/// <summary>
		/// Outlook general error with detales
		/// </summary>
		public const string OutlookGeneralErrorWithDescription = "Error during importing contacts from Outlook: {0}";
		#endregion


		/// <summary>
		/// Google Contacts group not found
		/// </summary>
		public const string GroupNotFound = "Google Contacts group [{0}] was not found. To solve the problem please edit the Source and select appropriate Google Contacts group.";


		#region Yahoo messages
		/// <summary>
		/// Yahoo general error
		/// </summary>
		public const string YahooGeneralError = "Error during importing contacts from Yahoo.";


		/// <summary>
		/// Yahoo connect error
		/// </summary>
		public const string YahooCommunicationError = "Error during connecting Yahoo, please retry later.";
		#endregion


		/// <summary>
		/// 13xx! Checking license key messages
		/// </summary>
		public const string InvalidLicenseKey = "License key is not valid. Please, check entered license key.";
		
		/// <summary>
		/// Shown after a license key is accepted. The new license takes effect only after Zalvelor
		/// is restarted.
		/// </summary>
		public const string LicenseKeyIsOk = "License key was accepted. Thank you for purchasing Zalvelor. Please restart Zalvelor to upadate license.";
		
		/// <summary>
		/// Shown when the schedule interval entered for automatic imports is rejected.
		/// </summary>
		public const string InvalidScheduledPeriod = "Invalid interval period. Please change scheduled interval";
		
		/// <summary>
		/// Shown when an import is started or scheduled with no source selected.
		/// </summary>
		public const string SelectAtLeastOneSource = "Please select at least one import source.";
		
		/// <summary>
		/// A format string whose {0} is filled with ScheduledLinkTextEnabled or
		/// ScheduledLinkTextDisabled. For example, it gives "Schedule imports (enabled)".
		/// </summary>
		public const string ScheduledLinkText = "Schedule imports ({0})";
		
		/// <summary>
		/// This is substituted into ScheduledLinkText, so it stays lower-case and has no
		/// punctuation.
		/// </summary>
		public const string ScheduledLinkTextEnabled = "enabled";
		
		/// <summary>
		/// This is the counterpart of ScheduledLinkTextEnabled for the same {0} slot in
		/// ScheduledLinkText.
		/// </summary>
		public const string ScheduledLinkTextDisabled = "disabled";
		
		/// <summary>
		/// A status text for unexpected failures. It repeats the support wording of ContactSupport,
		/// so a change to one should be made to the other.
		/// </summary>
		public const string InternalErrorStatus = "Internal error. Please contact Zalvelor support on http://zalvelor.example/support.";
	}
}
