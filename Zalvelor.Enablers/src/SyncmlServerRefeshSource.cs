/*
 * Pulls the whole contact set from a SyncML server and maps it to BaseContact. GetSyncElements
 * narrows the settings to SyncML ones, builds a SyncmlSetting whose source URI is derived from the
 * user name, asks the injected ISyncmlManager for a server refresh and converts the returned
 * vCards. Each vCard may first be adjusted by an IVCardConverter. ConvertContacts and
 * VcardToBaseContact are static, and the fake source calls them with its own converter.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Zalvelor.Controller;
using Zalvelor.Globals;
using Zalvelor.SyncmlTransport;
using Zalvelor.SyncmlTransport.VCard;

namespace Zalvelor.Enablers
{
    public class SyncmlServerRefeshSource : ISyncSource
    {
        private readonly ISyncmlManager syncmlManager;
        private readonly IVCardConverter vcardConverter;

        public SyncmlServerRefeshSource(
			ISyncmlManager syncmlManager,
            IVCardConverter vcardConverter)
        {
            this.syncmlManager = syncmlManager;
            this.vcardConverter = vcardConverter;
        }

        public ISyncmlManager SyncmlManager
        {
            get
            {
                return syncmlManager;
            }
        }

        public IVCardConverter VcardConverter
        {
            get
            {
                return vcardConverter;
            }
        }

        #region BaseSyncSource Members

        public IList<BaseContact> GetSyncElements(SyncSettings syncSetting)
        {
            SyncmlSyncSettings syncmlBasedSyncSetting = syncSetting.ConvertToSpecificSettingType<SyncmlSyncSettings>();

            SyncmlSetting syncmlSetting = GetSyncmlSetting(syncmlBasedSyncSetting);
			
			IList<VCardContact> vcardContacts = SyncmlManager.DoServerRefresh(syncmlSetting);
            return ConvertContacts(vcardContacts, vcardConverter);
        }

        public IList<string> FetchGroups(SyncSettings syncSetting)
        {
            throw new NotSupportedException();
        }
        #endregion

        public static List<BaseContact> ConvertContacts(IList<VCardContact> sourceContacts, IVCardConverter vcardConverter)
        {
            // The capacity is preset from the source count; a null list throws here.
            List<BaseContact> convertedList = new List<BaseContact>(sourceContacts.Count);
            foreach (VCardContact vcardContact in sourceContacts)
            {
                convertedList.Add(VcardToBaseContact(vcardContact, vcardConverter));
            }

            return convertedList;
        }

        public static BaseContact VcardToBaseContact(VCardContact vcardContact, IVCardConverter vcardConverter)
        {
            BaseContact baseContact = new BaseContact();
            // A null converter leaves the vCard as read. The converter gets the variable by ref,
            // so it may replace the object, and the fields below are read after that.
            if (vcardConverter != null)
            {
                vcardConverter.Convert(ref vcardContact);
            }

            baseContact.FirstName = vcardContact.FirstName;
            baseContact.AdditionalNames = vcardContact.AdditionalNames;
            baseContact.HonorificPrefixes = vcardContact.HonorificPrefixes;
            baseContact.HonorificSuffixes = vcardContact.HonorificSuffixes;
            baseContact.LastName = vcardContact.LastName;
            baseContact.Organization = vcardContact.Organization;

            foreach (VCardPhone vcardPhone in vcardContact.Phones)
            {
                // The phone type enum is stored by its name, so PhoneTypes.Mobile becomes
                // "Mobile".
                baseContact.PhoneCollection.Add(new BasePhone(vcardPhone.PhoneTypes.ToString(), vcardPhone.Number));
            }

            return baseContact;
        }

        public static SyncmlSetting GetSyncmlSetting(SyncmlSyncSettings syncmlSyncSetting)
        {
            // Credentials, target database and URL are copied from the settings; only the source
            // URI is computed.
            return new SyncmlSetting
                {
                    UserName = syncmlSyncSetting.UserName,
                    Password = syncmlSyncSetting.Password,
                    TargetContactDb = syncmlSyncSetting.TargetContactDb,
                    SourceLocUri = CalcSourceLocUri(syncmlSyncSetting.UserName),
                    Url = syncmlSyncSetting.Url
                };
        }

        /// <summary>
        /// The ID is derived from the upper-cased user name, so the same account always gets the
        /// same source URI whatever its case. Example: "Bob" and "BOB" map to "Zalvelor_" plus the
        /// Base64 of the same SHA-1 hash. A null user name throws here.
        /// </summary>
        private static string CalcSourceLocUri(string userName)
        {
            byte[] accountHashBytes = System.Text.Encoding.UTF8.GetBytes(userName.ToUpperInvariant());
            HashAlgorithm hash = new SHA1CryptoServiceProvider();
            byte[] locURIBinaryData = hash.ComputeHash(accountHashBytes);
            // A SHA-1 hash is 20 bytes, so the Base64 part is always 28 characters ending in one
            // "=".
            return "Zalvelor_" + Convert.ToBase64String(locURIBinaryData);
        }
    }
}
