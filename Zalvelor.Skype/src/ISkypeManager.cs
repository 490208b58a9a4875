/*
 * Contract for opening a Skype session, importing contacts into a named group, and closing it.
 */
using System.Collections.Generic;

namespace Zalvelor.Skype
{
	public interface ISkypeManager
	{
		void Init(bool openSkypeWindow);

		int AddOrUpdateContacts(IList<SkypeContact> contactsList, string groupName, bool isTrialLicense);

		void ClearGroup(string groupName);

		void Close();
	}
}
