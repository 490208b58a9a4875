/*
 * Reads contacts from the Outlook folder named in the settings and maps them to BaseContact.
 * GetSyncElements logs the folder to the user-facing log, asks the injected IOutlookSpecific for
 * that folder's contacts and converts them. A COMException on that path is rethrown as
 * ZalvelorApplicationException carrying the COM message. Each contact's display name comes from
 * FileAs, falling back to FullName, with CRLF pairs turned into spaces.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using log4net;
using Zalvelor.Controller;
using Zalvelor.Globals;

namespace Zalvelor.Enablers.Outlook
{

    
    public class OutlookSyncSource : ISyncSource
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// A second logger named with a "PublicLog." prefix plus the class name, kept apart from
        /// the type-named logger above.
        /// </summary>
        private static readonly ILog guiLog = LogManager.GetLogger("PublicLog." + MethodBase.GetCurrentMethod().DeclaringType.Name);
        private readonly IOutlookSpecific outlookSpecific;

        #region BaseSyncSource Members

        public OutlookSyncSource(IOutlookSpecific outlookSpecific)
        {
            this.outlookSpecific = outlookSpecific;
        }

        public IOutlookSpecific OutlookSpecific
        {
            get
            {
                return outlookSpecific;
            }
        }

        public IList<BaseContact> GetSyncElements(SyncSettings syncSetting)
        {
            OutlookSyncSettings outlookSyncSetting = syncSetting.ConvertToSpecificSettingType<OutlookSyncSettings>();

            string folder = outlookSyncSetting.OutlookFolder;
            guiLog.InfoFormat("Import contacts from Outlook folder: {0}", folder);
            
            try
            {    
                // Both the fetch and the conversion sit inside the try, so a COMException from
                // either is wrapped.
                return ConvertContacts(OutlookSpecific.GetContacts(folder));
            }
            catch(COMException comException)
            {
                var message =
                    String.Format("Error during importing contacts from Outlook: {0}", comException.Message);
                throw new ZalvelorApplicationException(message, comException);
            }
        }

        public IList<string> FetchGroups(SyncSettings syncSetting)
        {
            throw new NotSupportedException();
        }
        #endregion

        private static IList<BaseContact> ConvertContacts(ICollection<OutlookContact> sourceContacts)
        {
            // The capacity is preset from the source count; a null collection throws here.
            List<BaseContact> convertedList = new List<BaseContact>(sourceContacts.Count);
            foreach (OutlookContact outlookContact in sourceContacts)
            {
                convertedList.Add(OutlookToBaseContact(outlookContact));
            }

            return convertedList;
        }

        public static BaseContact OutlookToBaseContact(OutlookContact outlookContact)
        {
            BaseContact baseContact = new BaseContact();
            
            var fileAs = RemoveNewLines(outlookContact.FileAs);
            // RemoveNewLines trims, so a FileAs holding only spaces becomes "" and the full name
            // is used instead.
            if(string.IsNullOrEmpty(fileAs))
            {
                fileAs = RemoveNewLines(outlookContact.FullName);
            }
            
            baseContact.FullName = fileAs;
            baseContact.Organization = RemoveNewLines(outlookContact.Organisation);
            

            foreach (OutlookPhone outlookPhone in outlookContact.Phones)
            {
                // Phone type and number are copied exactly as Outlook reports them.
                baseContact.PhoneCollection.Add(new BasePhone(outlookPhone.PhoneType, outlookPhone.Number));
            }

            return baseContact;
        }

        private static string RemoveNewLines(string inputString)
        {
            if(inputString == null)
            {
                return null;
            }
            
            // Only the CRLF pair is replaced; a lone \n or \r stays unless Trim removes it at
            // either end. Example: "Acme\r\nLtd " gives "Acme Ltd".
            return inputString.Replace("\r\n", " ").Trim();
        }
    }
}
