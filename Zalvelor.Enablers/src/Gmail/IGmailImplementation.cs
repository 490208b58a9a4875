/*
 * Contract for fetching Google contact entries for a group title and for listing groups, each call
 * taking OAuth2 settings.
 */
using Google.GData.Contacts;

using Zalvelor.Controller;

using System.Collections.Generic;

using Zalvelor.Enablers.Google;

namespace Zalvelor.Enablers.Gmail
{
    public interface IGmailImplementation
    {
        IList<ContactEntry> GetContacts(OAuth2Settings syncSetting, string groupTitle);

        IList<GroupEntryWrapper> ListGroups(OAuth2Settings settings);
    }
}
