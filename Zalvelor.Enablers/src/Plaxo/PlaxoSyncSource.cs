/*
 * Downloads a contact list as Portable Contacts XML over HTTP and turns it into BaseContact
 * objects. GetSyncElements takes the user name and password from the settings. MakeHttpRequest
 * fetches the body from the configured URL through the transport helper.
 * LoadPorableContactResponse deserializes the body into PortableContactResponse, and
 * ConvertContacts maps each entry. Only one response is read: if it reports fewer items per page
 * than total results, a warning is logged and the remaining pages are not requested.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.IO;
using System.Xml.Serialization;
using log4net;
using Zalvelor.Controller;
using Zalvelor.Globals;

namespace Zalvelor.Enablers.Plaxo
{
    public class PlaxoSyncSource : ISyncSource
    {
        readonly private string plaxoContactApiUrl;
        private readonly IHttpTransportHelper httpTransportHelper;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public PlaxoSyncSource(string plaxoContactApiUrl, IHttpTransportHelper httpTransportHelper)

        {
            this.plaxoContactApiUrl = plaxoContactApiUrl;
            this.httpTransportHelper = httpTransportHelper;
        }

        public string PlaxoContactApiUrl
        {
            get { return plaxoContactApiUrl; }
        }

        public static PortableContactResponse LoadPorableContactResponse(string contactsString)
        {
            PortableContactResponse portableContactResponse;
            // XmlSerializer maps the document by the attributes on PortableContactResponse;
            // malformed XML makes Deserialize throw InvalidOperationException.
            var serializer = new XmlSerializer(typeof(PortableContactResponse));
            using (var portableContactReader = new StringReader(contactsString))
            {
                portableContactResponse = (PortableContactResponse)serializer.Deserialize(portableContactReader);
                portableContactReader.Close();
            }

            return portableContactResponse;
        }

        #region BaseSyncSource Members

        public System.Collections.Generic.IList<BaseContact> GetSyncElements(SyncSettings syncSetting)
        {
            UserNamePasswordSettings plaxoSyncSetting = syncSetting.ConvertToSpecificSettingType<UserNamePasswordSettings>();
            string contactsString = MakeHttpRequest(plaxoSyncSetting.UserName, plaxoSyncSetting.Password);
            PortableContactResponse portableContactResponse = LoadPorableContactResponse(contactsString);
            return ConvertContacts(portableContactResponse);
        }

        public string MakeHttpRequest(string userName, string password)
        {
            // GET with the credentials to the configured URL; the response body is returned as a
            // string for deserialization.
            return httpTransportHelper.MakeHttpGetRequestAndConvertResponseToString(userName, password, plaxoContactApiUrl);
        }

        public System.Collections.Generic.IList<string> FetchGroups(SyncSettings syncSetting)
        {
            throw new NotSupportedException();
        }

        #endregion

        private static List<BaseContact> ConvertContacts(PortableContactResponse response)
        {
            List<BaseContact> baseContacts = new List<BaseContact>();

            // Example: itemsPerPage 50 and totalResults 120 log this warning, and only the 50
            // entries in hand are converted.
            if (response.ItemsPerPage != response.TotalResults)
            {
                log.WarnFormat("PortableContact response contains different ItemsPerPage ({0}) and TotalResults ({1}) values. More requests needed.", response.ItemsPerPage, response.TotalResults);
            }

            // A response without entry elements leaves Entries null, which yields an empty list.
            if (response.Entries == null)
            {
                return baseContacts;
            }

            foreach (var portableContact in response.Entries)
            {
                var baseContact = ConvertPortableContact2BaseContact(portableContact);
                if (null != baseContact)
                {
                    baseContacts.Add(baseContact);
                }
            }
            return baseContacts;
        }

        public static BaseContact ConvertPortableContact2BaseContact(PortableContact portableContact)
        {
            // The Skype ID is picked from the contact's instant messaging entries by the Skype
            // type constant.
            BaseContact baseContact = new BaseContact
                {
                    FullName = portableContact.DisplayName,
                    SkypeId = portableContact.FindImsByType(PortableContact.SkypeType)
                };

            if(portableContact.PhoneNumbers != null)
            {
                foreach (var phone in portableContact.PhoneNumbers)
                {
                    // Null phone entries are skipped; a null type is passed on to SafeAdd
                    // unchanged.
                    if(phone != null)
                    {
                        string phoneType = phone.Type;
                        if(phoneType != null)
                        {
                            // Title-casing turns "mobile" into "Mobile" and "work" into "Work" to
                            // match the labels other sources use. An all-capital word such as
                            // "WORK" is left as it is by ToTitleCase.
                            phoneType = CultureInfo.InvariantCulture.TextInfo.ToTitleCase(phoneType);
                        }
                        baseContact.SafeAdd(phoneType, phone.Value);
                    }
                    
                }
            }

            return baseContact;
        }
    }
}
