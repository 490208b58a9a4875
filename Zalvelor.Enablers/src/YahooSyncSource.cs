/*
 * Fetches the whole address book as one XML string, deserialises it into YahooAddressBook and
 * turns each YahooContact into a BaseContact with its names, company and up to four labelled
 * phones. This source offers no groups, and FetchGroups always throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Zalvelor.Controller;

namespace Zalvelor.Enablers
{
    /// <summary>
    /// Loads the Yahoo address book through IYahooSpecific and maps each contact's names, company and
    /// phones onto BaseContact.
    /// </summary>
    public class YahooSyncSource : ISyncSource
    {
        private readonly IYahooSpecific yahooSpecific;

        public YahooSyncSource(IYahooSpecific yahooSpecific)
        {
            this.yahooSpecific = yahooSpecific;
        }

        #region BaseSyncSource Members

        public IList<BaseContact> GetSyncElements(SyncSettings syncSetting)
        {
            UserNamePasswordSettings yahooSyncSetting = syncSetting.ConvertToSpecificSettingType<UserNamePasswordSettings>();
            // The stored user name and password go straight to the loader, and the reply is taken
            // as the complete XML document.
            string contactsString = yahooSpecific.LoadContacts(yahooSyncSetting.UserName, yahooSyncSetting.Password);
            YahooAddressBook addressBook;
            using (var reader = new StringReader(contactsString))
            {
                // XmlSerializer raises InvalidOperationException when the text is not a valid
                // address book document.
                addressBook = (YahooAddressBook)new XmlSerializer(typeof(YahooAddressBook)).Deserialize(reader);
            }

            var baseContacts = new List<BaseContact>();
            // An address book with no contact elements leaves Contacts null, which gives an empty
            // list rather than an error.
            if (addressBook.Contacts == null)
            {
                return baseContacts;
            }

            foreach (var contact in addressBook.Contacts)
            {
                var baseContact = new BaseContact { FirstName = contact.FirstName, LastName = contact.LastName, Organization = contact.Company };
                // SafeAdd returns the contact itself, so the four phones are chained before the
                // contact is added.
                baseContacts.Add(baseContact.SafeAdd("Home", contact.HomePhone).SafeAdd("Work", contact.WorkPhone)
                    .SafeAdd("Mobile", contact.MobilePhone).SafeAdd("Fax", contact.Fax));
            }

            return baseContacts;
        }

        public IList<string> FetchGroups(SyncSettings syncSetting)
        {
            // Callers must not ask this source for groups.
            throw new NotSupportedException();
        }

        #endregion
    }
}
