/*
 * Turns synced contacts into Skype contacts, one per phone number, and hands them to an
 * ISkypeManager. Init must run first: it stores the settings that Save later reads for fax
 * skipping, target group and trial flag, and it initialises the manager. Save converts through
 * ConvertContacts, which drops empty contacts and expands each remaining one through
 * BaseToSkypesContacts. Close closes the manager.
 */
using System.Text;
using System.Reflection;
using log4net;
using Zalvelor.Controller;
using System.Collections.Generic;
using Zalvelor.Skype;

namespace Zalvelor.Enablers.Skype
{
    public class SkypeDestination : ISyncDestination
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);        
        private readonly ISkypeManager skypeManager;
        /// <summary>
        /// Null until Init runs. Save reads it directly, so calling Save before Init throws a
        /// NullReferenceException.
        /// </summary>
        private SyncSettings syncSettings;

        public SyncSettings SyncSettings { get { return syncSettings; } }

        public SkypeDestination(ISkypeManager skypeManager)
        {
            this.skypeManager = skypeManager;
        }

        public ISkypeManager SkypeManager { get { return skypeManager; } }

        #region ISyncDestination Members

        public void Save(IList<BaseContact> destinationContacts)
        {
            if (log.IsDebugEnabled) log.DebugFormat("Base contacts to import: [{0}] ", destinationContacts.Count);
            List<SkypeContact> skypeContacts = ConvertContacts(destinationContacts, syncSettings.SkipFaxNumber);
            if (log.IsDebugEnabled) log.DebugFormat("Converted Skype contacts: [{0}] ", skypeContacts.Count);
            SkypeManager.AddOrUpdateContacts(skypeContacts, syncSettings.SkypeGroup, syncSettings.IsTrialLicense);
        }

        public static List<SkypeContact> ConvertContacts(IEnumerable<BaseContact> sourceContacts, bool skipFaxNumbers)
        {
            var destContacts = new List<SkypeContact>();
            foreach (var sourceContact in sourceContacts)
            {                
                // Contacts reporting IsEmpty produce no entries at all, so they never reach
                // BaseToSkypesContacts.
                if (!sourceContact.IsEmpty())
                {
                    var skypeContacts = BaseToSkypesContacts(sourceContact, skipFaxNumbers);
                    destContacts.AddRange(skypeContacts);
                }
            }

            return destContacts;
        }        

        public static List<SkypeContact> BaseToSkypesContacts(BaseContact baseContact, bool skipFaxNumbers)
        {
            var skypeContacts = new List<SkypeContact>();
            string contactName = CreateContactName(baseContact);

            // This count includes numbers that will later be skipped. For example, a contact with
            // one mobile and one fax still gets "Name (Mobile)" when faxes are skipped, because
            // the count is 2.
            var hasOnlyOnePhone = baseContact.PhoneCollection.Count == 1;

            foreach (BasePhone phone in baseContact.PhoneCollection)
            {
                if (skipFaxNumbers && IsFaxNumber(phone.PhoneType))
                {
                    if (log.IsInfoEnabled) log.InfoFormat("Skip fax number {0}({1}) of contact: [{2}]", phone.Number, phone.PhoneType, contactName);
                }
                else
                {
                    string name = string.Empty;
                    // With no usable name, the entry stays nameless instead of showing just the
                    // type in brackets.
                    if (!string.IsNullOrEmpty(contactName))
                    {
                        if (string.IsNullOrEmpty(phone.PhoneType) || hasOnlyOnePhone)
                        {
                            name = contactName;
                        }
                        else
                        {
                            // Example: the name "Jane Doe" and the type "Mobile" give "Jane Doe
                            // (Mobile)", which tells apart several numbers of one person.
                            name = string.Format("{0} ({1})", contactName, phone.PhoneType);
                        }
                    }

                    // The name is built before this check so that the log line can say which
                    // contact had the empty number.
                    if (string.IsNullOrEmpty(phone.Number))
                    {
                        if (log.IsInfoEnabled) log.InfoFormat("Empty phone number in contact [{0}] was ignored.", name);
                        continue;
                    }

                    skypeContacts.Add(new SkypeContact(phone.Number, name));
                }
            }

            if (skypeContacts.Count == 0 && log.IsDebugEnabled)
            {
                log.DebugFormat("Contact has no information for impport into Skype. Contact details: [{0}]", baseContact);
            }

            return skypeContacts;
        }

        public static bool IsFaxNumber(string phoneType)
        {
            if (string.IsNullOrEmpty(phoneType))
            {
                return false;
            }

            // Any type containing "fax" in any case counts, such as "HomeFax" or "FAX WORK".
            return phoneType.IndexOf("fax", System.StringComparison.InvariantCultureIgnoreCase) >= 0;
        }

        /// <summary>
        /// FullName wins when it is set. Otherwise the prefix, first, last, additional names and
        /// suffix are joined with single spaces, and Organization is used only when all of those
        /// are empty. Example: prefix "Dr", empty first name and last name "Smith" give "Dr Smith".
        /// </summary>
        private static string CreateContactName(BaseContact baseContact)
        {
            if (!string.IsNullOrEmpty(baseContact.FullName))
            {
                return baseContact.FullName;
            }

            var sb = new StringBuilder();

            AddNamePart(sb, baseContact.HonorificPrefixes);
            AddNamePart(sb, baseContact.FirstName);
            AddNamePart(sb, baseContact.LastName);
            AddNamePart(sb, baseContact.AdditionalNames);
            AddNamePart(sb, baseContact.HonorificSuffixes);

            if (sb.Length == 0)
            {
                AddNamePart(sb, baseContact.Organization);
            }

            return sb.ToString();
        }

        private static void AddNamePart(StringBuilder sb, string namePart)
        {
            if (string.IsNullOrEmpty(namePart))
            {
                return;
            }

            // A separator is added only between parts, so the name never gets a leading or doubled
            // space.
            if (sb.Length > 0)
            {
                sb.Append(" ");
            }
            sb.Append(namePart);
        }

        public void Init(SyncSettings initSyncSettings)
        {
            syncSettings = initSyncSettings;
            // initSyncSettings must not be null; its IsFirstStart flag is passed on to the
            // manager.
            SkypeManager.Init(syncSettings.IsFirstStart);
        }

        public void Close()
        {
            SkypeManager.Close();
        }

        #endregion
    }
}
