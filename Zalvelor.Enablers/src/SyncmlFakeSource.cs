/*
 * Fake source that returns three fixed vCard contacts after sleeping for a configured time. The
 * user name in the settings selects failure modes: "invalid" raises an authentication exception
 * and "error" a plain exception, both before any sleep. Contacts go through the same static
 * conversion as the real SyncML source, with the vendor-specific vCard converter applied.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Zalvelor.Controller;
using Zalvelor.Globals;
using Zalvelor.SyncmlTransport.VCard;

namespace Zalvelor.Enablers
{
    public class SyncmlFakeSource : ISyncSource
    {
        /// <summary>
        /// Counts the contacts built in the constructor and ends at 3; it is incremented there,
        /// which a readonly field allows.
        /// </summary>
        public readonly int ReturnContacts;
        public const string InvalidUserName = "invalid";
        public const string ErrorUserName = "error";

        private readonly List<VCardContact> contactsToReturn;
        private readonly TimeSpan timeToSleep;
        private readonly CancelCheck cancelCheck;

        public SyncmlFakeSource(TimeSpan timeToSleep, CancelCheck cancelCheck)
        {
            this.timeToSleep = timeToSleep;
            this.cancelCheck = cancelCheck;
            contactsToReturn = new List<VCardContact>();

            VCardContact contact1 = new VCardContact();
            contact1.FirstName = "GivenName1";
            contact1.Phones.Add(new VCardPhone(PhoneTypes.Mobile, "+100000000001"));
            contact1.Phones.Add(new VCardPhone(PhoneTypes.Home, "+100000000002"));
            contactsToReturn.Add(contact1);
            ReturnContacts++;

            VCardContact contact2 = new VCardContact();
            contact2.FirstName = "GivenName2";
            contact2.Phones.Add(new VCardPhone(PhoneTypes.Mobile, "+100000000003"));
            contactsToReturn.Add(contact2);
            ReturnContacts++;

            VCardContact contact3 = new VCardContact();
            // The third contact has a one-digit number, unlike the international-style numbers of
            // the first two.
            contact3.FirstName = "invalidContact";
            contact3.Phones.Add(new VCardPhone(PhoneTypes.Mobile, "3"));
            contactsToReturn.Add(contact3);
            ReturnContacts++;
        }

        public TimeSpan TimeToSleep
        {
            get { return timeToSleep; }
        }

        public CancelCheck CancelCheck
        {
            get { return cancelCheck; }
        }

        #region BaseSyncSource Members

        public IList<BaseContact> GetSyncElements(SyncSettings syncSetting)
        {
            SyncmlSyncSettings syncmlSyncSetting = syncSetting.ConvertToSpecificSettingType<SyncmlSyncSettings>();
            if (InvalidUserName == syncmlSyncSetting.UserName)
            {
                throw new ZalvelorAuthenticationException();
            }

            if (ErrorUserName == syncmlSyncSetting.UserName)
            {
                throw new Exception("Fake exception from SyncmlFakeSource");
            }

            // Blocks the calling thread for the whole TimeToSleep before returning.
            Thread.Sleep(TimeToSleep);
            return SyncmlServerRefeshSource.ConvertContacts(contactsToReturn, new VCardConverterVodafone360Specific());
        }

        public IList<string> FetchGroups(SyncSettings syncSetting)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
