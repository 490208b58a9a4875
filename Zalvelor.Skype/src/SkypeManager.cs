/*
 * Imports a list of contacts into one Skype custom group through an ISkypeHelper, writing
 * user-facing messages to a public log and details to a debug log. Init and Close only forward to
 * the helper's connection methods, so Init must run before AddOrUpdateContacts. For each contact,
 * AddOrUpdateSingleUser asks the helper whether the user exists. It then either compares display
 * names or adds the user, sets its name and puts it in the group. The AdditionStatus it returns is
 * tallied by AddOrUpdateContacts, which also caps the count under a trial license.
 */
using System.Collections.Generic;
using System.Reflection;
using log4net;
using Zalvelor.Globals;

namespace Zalvelor.Skype
{
	public class SkypeManager : ISkypeManager
	{
		/// <summary>
		/// A named logger for messages meant for the user, separate from the class-typed debug
		/// logger below.
		/// </summary>
		private static readonly ILog guiLog = LogManager.GetLogger("PublicLog.SkypeManager");
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private readonly CancelCheck cancelCheck;
		private readonly ISkypeHelper skypeHelper;
		private readonly string howToByUrl;
		private readonly int trialLimit;

		public SkypeManager(ISkypeHelper skypeHelper, CancelCheck cancelCheck, int trialLimit, string howToByUrl)
		{
			this.skypeHelper = skypeHelper;
			this.cancelCheck = cancelCheck;
			this.trialLimit = trialLimit;
			this.howToByUrl = howToByUrl;
		}

		public int TrialLimit
		{
            get { return trialLimit; }
		}

		public string HowToByUrl
		{
			get { return howToByUrl; }
		}

		public ISkypeHelper SkypeHelper
		{
			get { return skypeHelper; }
		}

		public CancelCheck CancelCheck
		{
			get { return cancelCheck; }
		}

		public void Init(bool openSkypeWindow)
		{
			SkypeHelper.InitSkypeConnection(openSkypeWindow);
		}

		public void Close()
		{
			SkypeHelper.CloseSkypeConnection();
		}

		public int AddOrUpdateContacts(IList<SkypeContact> contactsList, string groupName, bool isTrialLicense)
		{
			var refused = false;
			var existButWithOtherDisplayName = false;

			// Cancellation is checked before an empty list is reported, and again before each
			// contact.
			CancelCheck.CheckCancel();

			if (contactsList.Count == 0)
			{
				guiLog.InfoFormat("No contacts were impoted into Skype. Check that imported contacts contain phone numbers.");
				return 0;
			}

			log.DebugFormat("Add or update [{0}] Skype contacts", contactsList.Count);

			// The group is looked up or created once, after the empty check, so an empty list
			// never creates a group.
			var syncGroupId = SkypeHelper.GetOrCreateSyncGroup(groupName);
			var numOfAddedContacts = 0;

			foreach (var contact in contactsList)
			{
				CancelCheck.CheckCancel();

				var additionResult = AddOrUpdateSingleUser(contact, syncGroupId);
				if (AdditionStatus.Refused == additionResult)
				{
					refused = true;
				}
				else if (AdditionStatus.ExistButWithOtherDisplayName == additionResult)
				{
					existButWithOtherDisplayName = true;
				}
				else if (AdditionStatus.Ok == additionResult)
				{
					// Ok also covers contacts already present with the same display name, so the
					// count and the final message include them.
					numOfAddedContacts++;
				}

				if (isTrialLicense)
				{
					// Only Ok results count toward the cap, but the check runs after every
					// contact. With a limit of 3 the loop stops right after the third Ok; with a
					// limit of 0 it stops after the first contact, whatever its status.
					if (numOfAddedContacts >= trialLimit)
					{
						guiLog.WarnFormat("Trial mode is limited by importing first {0} contacts. Buy Zalvelor to remove this limitation. For more information please visit {1}", trialLimit, howToByUrl);
						break;
					}
				}
			}

			// Refusals and name conflicts each produce one summary line after the loop, however
			// many contacts hit them.
			if (refused)
			{
				guiLog.InfoFormat("Skype refuses contacts with non-international phone numbers format. To solve the problem edit source, set up an appropriate number converter and try once more.");
			}

			if (existButWithOtherDisplayName)
			{
				guiLog.InfoFormat("Some new contacts conflict with existing Skype contacts. For details view log.");
			}

			guiLog.InfoFormat("Added {0} contacts into Skype.", numOfAddedContacts);
			
			return numOfAddedContacts;
		}

		public void ClearGroup(string groupName)
		{
			throw new System.NotImplementedException("ClearGroup is not implemented");
		}

		public AdditionStatus AddOrUpdateSingleUser(SkypeContact skypeContact, int groupId)
		{
			try
			{
				var userName = skypeContact.UserName;
				var userDescription = skypeContact.UserDescription;

				var skypeUser = skypeHelper.CheckThatUserExist(userName);
				if (skypeUser != null)
				{
					var existingDisplayName = skypeUser.UserDescription;
					// A display name equal to the user name counts as no name, so a contact with
					// an empty description matches an existing contact shown only by its handle; a
					// null description does not match.
					if (existingDisplayName.Equals(userName, System.StringComparison.OrdinalIgnoreCase))
					{
						existingDisplayName = string.Empty;
					}

					// Case is ignored, so 'Office' matches 'OFFICE' and nothing is changed; any
					// other difference leaves the existing name untouched.
					if (existingDisplayName.Equals(userDescription, System.StringComparison.OrdinalIgnoreCase))
					{
						log.DebugFormat("Exactly the same contact already exists in Skype: {0}. Do nothing.", skypeContact);
						return AdditionStatus.Ok;
					}

					log.InfoFormat("Skype already contains a contact with the Skype Name or Phone Number: {0}. Existing contact name [{1}] will not be changed to [{2}].", userName, existingDisplayName, userDescription);
					return AdditionStatus.ExistButWithOtherDisplayName;
				}

				return AddNewSkypeUser(userName, userDescription, groupId);
			}
			catch(ZalvelorApplicationException e)
			{
				guiLog.InfoFormat("Error during adding contact [{0}] with name [{1}]. {2}", skypeContact.UserName, skypeContact.UserDescription, "Please contact Zalvelor support on http://zalvelor.example/support.");
				log.Info(e);
				return AdditionStatus.Error;
			}
		}

		private AdditionStatus AddNewSkypeUser(string username, string displayName, int groupId)
		{
			var userAdded = skypeHelper.AddOrUpdateUser(username, displayName);
			// False means Skype rejected the name, so no display name or group is set.
			if (!userAdded)
			{
				guiLog.WarnFormat("Skype refuses number: {0} - {1}. Invalid phone number format.", username, displayName);
				return AdditionStatus.Refused;
			}

			// The rename is skipped for an empty or null description, but group membership is
			// always set.
			if (!string.IsNullOrEmpty(displayName))
			{
				skypeHelper.SetDisplayName(username, displayName);
			}

			skypeHelper.SetUserToGroup(username, groupId);
			
			return AdditionStatus.Ok;
		}
	}
}
