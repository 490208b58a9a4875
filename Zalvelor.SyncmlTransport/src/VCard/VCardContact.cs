/*
 * Holds one contact read from vCard text: the structured name parts, the organization and the list
 * of phones. The text constructor splits the content into properties, keeps TEL, N and ORG, and
 * ignores the rest. Empty values are logged and skipped. Properties can also be set directly after
 * the parameterless constructor, and ToString gives a short summary for logs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using log4net;

namespace Zalvelor.SyncmlTransport.VCard
{

    public class VCardContact
    {
        private static readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private string additionalNames;
        private string firstName;
        private string honorificPrefixes;
        private string honorificSuffixes;
        private string lastName;
        private string organization;
        /// <summary>
        /// Phones keep the order of their TEL lines; the list object is fixed and only its contents
        /// change.
        /// </summary>
        private readonly IList<VCardPhone> phones = new List<VCardPhone>();

        public VCardContact()
        {

        }

        public VCardContact(string content)
        {
            var propList = LoadProperties(content);

            foreach (var property in propList)
            {
                // Names are compared in upper case, so tel and TEL are treated alike.
                switch (property.Name.ToUpperInvariant())
                {
                    case "TEL":
                        var phone = new VCardPhone(property);
                        if (string.IsNullOrEmpty(phone.Number))
                        {
                            log.DebugFormat("Empty phone number. Vcard content:\n{0}", content);
                            // continue inside the switch moves on to the next property, so the
                            // empty phone is not added.
                            continue;
                        }
                        phones.Add(phone);
                        break;
                    case "N":
                        if (string.IsNullOrEmpty(property.Value))
                        {
                            log.DebugFormat("Empty N value. Vcard content:\n{0}", content);
                            continue;
                        }
                        // A later N line overwrites only the parts it contains, and parts beyond
                        // its length keep earlier values. A later ORG line replaces the
                        // organization.
                        ParseNames(property.Value);
                        break;
                    case "ORG":
                        if (string.IsNullOrEmpty(property.Value))
                        {
                            log.DebugFormat("Empty FN value. Vcard content:\n{0}", content);
                            continue;
                        }
                        organization = property.Value;
                        break;
                }
            }
        }

        public string Organization
        {
            get { return organization; }
            set { organization = value; }
        }

        public string LastName
        {
            get { return lastName; }
            set { lastName = value; }
        }

        public string HonorificSuffixes
        {
            get { return honorificSuffixes; }
            set { honorificSuffixes = value; }
        }

        public string HonorificPrefixes
        {
            get { return honorificPrefixes; }
            set { honorificPrefixes = value; }
        }

        public string FirstName
        {
            get { return firstName; }
            set { firstName = value; }
        }

        public string AdditionalNames
        {
            get { return additionalNames; }
            set { additionalNames = value; }
        }

        public IList<VCardPhone> Phones
        {
            get { return phones; }
        }

        /// <summary>
        /// Splits the structured name on semicolons in the order last, first, additional, prefixes,
        /// suffixes. For Doe;John;;Dr. it sets Doe, John, an empty additional name and Dr., and
        /// leaves suffixes untouched. Parts after the fifth are ignored.
        /// </summary>
        private void ParseNames(string name)
        {
            var strs = name.Split(new[] {';',});
            if (0 == strs.Length) return;
            lastName = strs[0];
            if (1 == strs.Length) return;
            firstName = strs[1];
            if (2 == strs.Length) return;
            additionalNames = strs[2];
            if (3 == strs.Length) return;
            honorificPrefixes = strs[3];
            if (4 == strs.Length) return;
            honorificSuffixes = strs[4];
        }

        /// <summary>
        /// Reads properties one after another from the same reader until it reports end of input,
        /// so each VCardProperty must consume text for the loop to finish. Properties with empty
        /// names are logged and dropped.
        /// </summary>
        private static List<VCardProperty> LoadProperties(string content)
        {
            TextReader tr = new StringReader(content);
            var list = new List<VCardProperty>();
            while (true)
            {
                if (-1 == tr.Peek()) break;
                var property = new VCardProperty(tr);
                if (string.IsNullOrEmpty(property.Name))
                {
                    log.DebugFormat("Unexpected VCard formating, empty property name; ignore error. Vcard content:\n{0}", content);
                    continue;
                }
                list.Add(property);
            }

            return list;
        }

        /// <summary>
        /// Lists the non-empty name parts except suffixes, and the organization. It then appends
        /// each phone as a dash, its types and its number, with flags shown as, for example, Home,
        /// Voice.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            if (!string.IsNullOrEmpty(lastName))
                sb.AppendFormat("LastName: [{0}] ", lastName);
            if (!string.IsNullOrEmpty(firstName))
                sb.AppendFormat("FirstName: [{0}] ", firstName);
            if (!string.IsNullOrEmpty(additionalNames))
                sb.AppendFormat("AdditionalNames: [{0}] ", additionalNames);
            if (!string.IsNullOrEmpty(honorificPrefixes))
                sb.AppendFormat("HonorificPrefixes: [{0}] ", honorificPrefixes);
            if (!string.IsNullOrEmpty(organization))
                sb.AppendFormat("Organization: [{0}] ", organization);

            foreach (var phone in phones)
            {
                sb.AppendFormat("- {0} {1}", phone.PhoneTypes, phone.Number);
            }

            return sb.ToString();
        }
    }
}
