/*
 * Wraps the Outlook object model for two uses: letting the user pick a folder with Outlook's own
 * picker, and reading a folder's contacts by the path that picker reported. GetContacts resolves
 * that path level by level with FindFolder, keeps only ContactItem entries and maps each one to an
 * OutlookContact whose phones carry fixed type labels. Each call creates its own Application
 * object and works through its session.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using Microsoft.Office.Interop.Outlook;
using Zalvelor.Globals;

namespace Zalvelor.Enablers.Outlook
{
    /// <summary>
    /// Picks a contacts folder and reads its contacts through the Outlook object model.
    /// </summary>
    public class OutlookSpecific : IOutlookSpecific
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public PeakFolderReturn PeekFolder()
        {
            var peakFolderReturn = new PeakFolderReturn();
            // When no folder comes back, WasSelected stays false and the other fields keep their
            // defaults.
            MAPIFolder folder = new Application().Session.PickFolder();
            if (folder != null)
            {
                // This path is what GetContacts later takes, so the chosen folder can be found
                // again through FindFolder.
                peakFolderReturn.FolderName = folder.FolderPath;
                peakFolderReturn.WasSelected = true;
                // A folder of another item type is still reported as selected; IsCorrectType lets
                // the caller reject it.
                peakFolderReturn.IsCorrectType = folder.DefaultItemType == OlItemType.olContactItem;
            }

            return peakFolderReturn;
        }

        public List<OutlookContact> GetContacts(string folderPath)
        {
            MAPIFolder folder = FindFolder(new Application().Session.Folders, folderPath);
            if (folder == null)
            {
                // A path that no longer resolves raises instead of returning an empty list.
                throw new ZalvelorApplicationException(string.Format(MessageCatalog.OutlookFolderNotFound, folderPath));
            }

            var contacts = new List<OutlookContact>();
            foreach (object item in folder.Items)
            {
                // A contacts folder also holds distribution lists, which have no phones.
                var contactItem = item as ContactItem;
                if (contactItem != null)
                {
                    contacts.Add(ToOutlookContact(contactItem));
                }
            }

            // The guard skips formatting the message when debug logging is off.
            if (log.IsDebugEnabled) log.DebugFormat("{0} contacts read from Outlook folder [{1}]", contacts.Count, folderPath);
            return contacts;
        }

        /// <summary>
        /// Walks the path (as MAPIFolder.FolderPath gives it, "\\Store\Folder\Subfolder") from the
        /// top folders down; null when a part is missing.
        /// </summary>
        private static MAPIFolder FindFolder(Folders folders, string folderPath)
        {
            MAPIFolder found = null;
            // For example "\\Personal Folders\Contacts" splits into "Personal Folders" and
            // "Contacts", the leading backslashes giving only dropped empty entries. A null or
            // empty path gives no parts, so the loop never runs and null is returned.
            foreach (string name in (folderPath ?? string.Empty).Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Reset for every level so a match from the level above cannot be returned for a
                // missing part.
                found = null;
                foreach (MAPIFolder folder in folders)
                {
                    // Names match without regard to case, and the first match at a level is taken.
                    if (string.Equals(folder.Name, name, StringComparison.OrdinalIgnoreCase))
                    {
                        found = folder;
                        break;
                    }
                }

                if (found == null)
                {
                    return null;
                }
                // The next part is looked up among the children of the folder just matched.
                folders = found.Folders;
            }

            return found;
        }

        private static OutlookContact ToOutlookContact(ContactItem item)
        {
            var contact = new OutlookContact { FullName = item.FullName, Organisation = item.CompanyName, FileAs = item.FileAs };
            // Each of the 19 phone fields goes in under its own label, in this fixed order, so a
            // contact's phones keep that order.
            AddPhone(contact, "Assistant", item.AssistantTelephoneNumber);
            AddPhone(contact, "Business", item.BusinessTelephoneNumber);
            AddPhone(contact, "Business 2", item.Business2TelephoneNumber);
            AddPhone(contact, "Business Fax", item.BusinessFaxNumber);
            AddPhone(contact, "Callback", item.CallbackTelephoneNumber);
            AddPhone(contact, "Car", item.CarTelephoneNumber);
            AddPhone(contact, "Company", item.CompanyMainTelephoneNumber);
            AddPhone(contact, "Home", item.HomeTelephoneNumber);
            AddPhone(contact, "Home 2", item.Home2TelephoneNumber);
            AddPhone(contact, "Home Fax", item.HomeFaxNumber);
            AddPhone(contact, "ISDN", item.ISDNNumber);
            AddPhone(contact, "Mobile", item.MobileTelephoneNumber);
            AddPhone(contact, "Other", item.OtherTelephoneNumber);
            AddPhone(contact, "Other Fax", item.OtherFaxNumber);
            AddPhone(contact, "Pager", item.PagerNumber);
            AddPhone(contact, "Primary", item.PrimaryTelephoneNumber);
            AddPhone(contact, "Radio", item.RadioTelephoneNumber);
            AddPhone(contact, "Telex", item.TelexNumber);
            AddPhone(contact, "TTY/TDD", item.TTYTDDTelephoneNumber);
            return contact;
        }

        private static void AddPhone(OutlookContact contact, string phoneType, string number)
        {
            // Null or empty fields are skipped, so a contact with no numbers ends up with an empty
            // list; the same number under two labels is kept twice.
            if (!string.IsNullOrEmpty(number))
            {
                contact.Phones.Add(new OutlookPhone(phoneType, number));
            }
        }
    }
}
