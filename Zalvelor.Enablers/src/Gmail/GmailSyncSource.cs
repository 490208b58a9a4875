using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Google.GData.Contacts;
using Google.GData.Extensions;
using Zalvelor.Controller;

namespace Zalvelor.Enablers.Gmail
{
    /// <summary>
    /// Contacts of the settings' SourceGroup (a group title), or all when none is set. The implementation
    /// writes new or refreshed tokens into the settings passed in.
    /// </summary>
    public class GmailSyncSource : ISyncSource
    {
        private readonly IGmailImplementation gmailImplementation;

        public GmailSyncSource(IGmailImplementation gmailImplementation)
        {
            this.gmailImplementation = gmailImplementation;
        }

        #region BaseSyncSource Members

        public IList<BaseContact> GetSyncElements(SyncSettings syncSetting)
        {
            OAuth2Settings settings = syncSetting.ConvertToSpecificSettingType<OAuth2Settings>();
            return gmailImplementation.GetContacts(settings, settings.SourceGroup).Select(ContactEntryToBaseContact).ToList();
        }

        public IList<string> FetchGroups(SyncSettings syncSetting)
        {
            OAuth2Settings settings = syncSetting.ConvertToSpecificSettingType<OAuth2Settings>();
            return gmailImplementation.ListGroups(settings).Select(group => group.Title).ToList();
        }

        #endregion

        /// <summary>
        /// The phone type is the part of the rel after '#' in Title Case, so "#work_fax" becomes "Work Fax".
        /// </summary>
        public static BaseContact ContactEntryToBaseContact(ContactEntry contactEntry)
        {
            var baseContact = new BaseContact
                {
                    FullName = contactEntry.Name.FullName,
                    Organization = contactEntry.Organizations.Select(o => o.Name).FirstOrDefault()
                };

            foreach (PhoneNumber phone in contactEntry.Phonenumbers)
            {
                string phoneType = phone.Rel == null ? null
                    : CultureInfo.InvariantCulture.TextInfo.ToTitleCase(phone.Rel.Substring(phone.Rel.LastIndexOf('#') + 1).Replace('_', ' '));
                baseContact.SafeAdd(phoneType, phone.Value);
            }

            return baseContact;
        }
    }
}
