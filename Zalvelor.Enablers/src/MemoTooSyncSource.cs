/*
 * Fetches contacts from an HTTP endpoint as CSV and turns them into BaseContact objects.
 * GetSyncElements reads the user name and password from the settings. MakeHttpRequest downloads
 * the body through the injected transport helper from the configured URL.
 * ParseCsvResponseToMemootooContacts parses the rows with FileHelpers, and ConvertContacts maps
 * each row. Fetching groups is not supported and throws.
 */
using System;
using System.Reflection;
using FileHelpers;
using log4net;
using Zalvelor.Controller;
using Zalvelor.Globals;

namespace Zalvelor.Enablers
{
    public class MemoTooSyncSource : ISyncSource
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly string apiUrl;
        private readonly IHttpTransportHelper httpTransportHelper;

        /// <summary>
        /// Both dependencies are stored as given; apiUrl is the address every download goes to.
        /// </summary>
        public MemoTooSyncSource(string apiUrl, IHttpTransportHelper httpTransportHelper)
        {
            this.httpTransportHelper = httpTransportHelper;
            this.apiUrl = apiUrl;
        }

        public System.Collections.Generic.IList<BaseContact> GetSyncElements(SyncSettings syncSetting)
        {
            UserNamePasswordSettings memootooSyncSetting = syncSetting.ConvertToSpecificSettingType<UserNamePasswordSettings>();
            string responseString = MakeHttpRequest(memootooSyncSetting.UserName, memootooSyncSetting.Password);
            MemoTooContact[] memotooContacts = ParseCsvResponseToMemootooContacts(responseString);
            return ConvertContacts(memotooContacts);
        }

        private static System.Collections.Generic.IList<BaseContact> ConvertContacts(System.Collections.Generic.IEnumerable<MemoTooContact> memotooContacts)
        {
            System.Collections.Generic.List<BaseContact> baseContacts = new System.Collections.Generic.List<BaseContact>();
            // A null array gives an empty list and a warning rather than an exception.
            if (memotooContacts == null)
            {
                log.Warn("MemoTooContact array is null, return empty BaseContacts list");
                return baseContacts;
            }

            BaseContact baseContact;
            foreach (MemoTooContact memoTooContact in memotooContacts)
            {
                baseContact = ConvertMemotooToBaseContact(memoTooContact);
                if (null != baseContact)
                {
                    baseContacts.Add(baseContact);
                }
            }
            return baseContacts;
        }

        public static BaseContact ConvertMemotooToBaseContact(MemoTooContact memoTooContact)
        {
            // Name fields are copied one to one, except that Company goes to Organization, Title
            // to the honorific prefix and Suffix to the honorific suffix.
            BaseContact baseContact = new BaseContact
                {
                    FirstName = memoTooContact.FirstName,
                    LastName = memoTooContact.LastName,
                    Organization = memoTooContact.Company,
                    HonorificPrefixes = memoTooContact.Title,
                    HonorificSuffixes = memoTooContact.Suffix,
                    SkypeId = memoTooContact.SkypeId
                };

            // Twelve phone columns are collapsed onto fewer labels: three columns (business
            // mobile, mobile, other mobile) share "Mobile" and two (home fax, other fax) share
            // "Fax", while business fax keeps its own "BusinessFax" label.
            baseContact.SafeAdd("Assistant", memoTooContact.AssistantsPhone);
            baseContact.SafeAdd("BusinessFax", memoTooContact.BusinessFax);
            baseContact.SafeAdd("Mobile", memoTooContact.BusinessMobile);
            baseContact.SafeAdd("Work", memoTooContact.BusinessPhone);
            baseContact.SafeAdd("Car", memoTooContact.CarPhone);
            baseContact.SafeAdd("Fax", memoTooContact.HomeFax);
            baseContact.SafeAdd("Home", memoTooContact.HomePhone);
            baseContact.SafeAdd("Mobile", memoTooContact.MobilePhone);
            baseContact.SafeAdd("Fax", memoTooContact.OtherFax);
            baseContact.SafeAdd("Mobile", memoTooContact.OtherMobile);
            baseContact.SafeAdd("Other", memoTooContact.OtherPhone);
            baseContact.SafeAdd("Pager", memoTooContact.Pager);

            return baseContact;
        }


        public static MemoTooContact[] ParseCsvResponseToMemootooContacts(string responseContent)
        {
            // FileHelperEngine takes the record layout from the attributes on MemoTooContact, and
            // ReadString returns one record per parsed CSV line.
            FileHelperEngine<MemoTooContact> engine = new FileHelperEngine<MemoTooContact>();
            return engine.ReadString(responseContent);
        }

        public System.Collections.Generic.IList<string> FetchGroups(SyncSettings syncSetting)
        {
            throw new NotSupportedException();
        }


        public string MakeHttpRequest(string userName, string password)
        {
            // Sends a GET carrying the credentials to apiUrl and returns the body as a string; how
            // the credentials go on the wire is up to the transport helper.
            return httpTransportHelper.MakeHttpGetRequestAndConvertResponseToString(userName, password, apiUrl);
        }
    }
}
