// Stand-in of the outside contact services for this program: the contacts (vCard) and the account it serves.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ServiceStandIn
{
    internal sealed class Phone
    {
        public string Number;
        public readonly HashSet<string> Types = new HashSet<string>();

        public bool Is(string type)
        {
            return Types.Contains(type);
        }

        /// <summary>
        /// The phone type as the web services name it: fax, mobile, work, home or other.
        /// </summary>
        public string Kind
        {
            get { return Is("FAX") ? "fax" : Is("CELL") ? "mobile" : Is("WORK") ? "work" : Is("HOME") ? "home" : "other"; }
        }
    }

    internal sealed class Contact
    {
        public string VCard;
        public string LastName = "", FirstName = "", MiddleName = "", Prefix = "", Suffix = "", Organization = "";
        public readonly List<Phone> Phones = new List<Phone>();
        public readonly List<string> Groups = new List<string>();

        public string DisplayName
        {
            get
            {
                string name = (FirstName + " " + LastName).Trim();
                return name.Length > 0 ? name : Organization;
            }
        }

        /// <summary>
        /// Reads every BEGIN:VCARD..END:VCARD block: N, ORG, TEL (bare or TYPE= types) and CATEGORIES (the groups);
        /// folded lines are joined.
        /// </summary>
        public static List<Contact> Load(string file)
        {
            var lines = new List<string>();
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                if ((line.StartsWith(" ") || line.StartsWith("\t")) && lines.Count > 0)
                    lines[lines.Count - 1] += line.Substring(1);
                else
                    lines.Add(line);
            }

            var contacts = new List<Contact>();
            Contact contact = null;
            var card = new List<string>();
            foreach (string line in lines)
            {
                if (line.Trim().Equals("BEGIN:VCARD", StringComparison.OrdinalIgnoreCase))
                {
                    contact = new Contact();
                    card.Clear();
                }
                if (contact == null)
                    continue;
                card.Add(line);
                if (line.Trim().Equals("END:VCARD", StringComparison.OrdinalIgnoreCase))
                {
                    contact.VCard = string.Join("\r\n", card);
                    contacts.Add(contact);
                    contact = null;
                    continue;
                }
                int colon = line.IndexOf(':');
                if (colon > 0)
                    contact.Read(line.Substring(0, colon).Split(';'), line.Substring(colon + 1).Trim());
            }
            return contacts;
        }

        private void Read(string[] parameters, string value)
        {
            string[] parts = value.Split(';');
            switch (parameters[0].Trim().ToUpperInvariant())
            {
                case "N":
                    LastName = Part(parts, 0);
                    FirstName = Part(parts, 1);
                    MiddleName = Part(parts, 2);
                    Prefix = Part(parts, 3);
                    Suffix = Part(parts, 4);
                    break;
                case "ORG":
                    // Only the first ORG component is kept, although vCard lets ORG carry
                    // organisational units after it, separated by semicolons.
                    Organization = parts[0];
                    break;
                case "CATEGORIES":
                    // Splits on every comma and decodes no escapes, unlike vCard (RFC 6350), where
                    // \, inside a category is a literal comma. The same holds for \; in N, which
                    // is split on every semicolon.
                    foreach (string group in value.Split(','))
                        if (group.Trim().Length > 0)
                            Groups.Add(group.Trim());
                    break;
                case "TEL":
                    if (value.Length == 0)
                        break;
                    var phone = new Phone { Number = value };
                    for (int i = 1; i < parameters.Length; i++)
                    {
                        string types = parameters[i].Trim().ToUpperInvariant();
                        if (types.Contains("="))
                            types = types.StartsWith("TYPE=") ? types.Substring(5) : "";
                        foreach (string type in types.Split(','))
                            if (type.Length > 0)
                                phone.Types.Add(type);
                    }
                    Phones.Add(phone);
                    break;
            }
        }

        private static string Part(string[] parts, int index)
        {
            return index < parts.Length ? parts[index].Trim() : "";
        }
    }

    internal sealed class Account
    {
        public string User, Password;

        /// <summary>
        /// Reads "user:password" from the first line of account.txt.
        /// </summary>
        public static Account Load(string file)
        {
            string line = File.ReadAllLines(file, Encoding.UTF8)[0].Trim();
            int colon = line.IndexOf(':');
            return new Account { User = line.Substring(0, colon), Password = line.Substring(colon + 1) };
        }

        public bool Matches(string userColonPassword)
        {
            return userColonPassword == User + ":" + Password;
        }
    }
}
