// Stand-in of the Google GData contacts library's service: reads the contacts and groups Atom feeds over HTTP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using Google.GData.Client;
using Google.GData.Extensions;

namespace Google.GData.Contacts
{
    /// <summary>
    /// Asks each feed with the access token of the given parameters (GData 3.0, bearer token).
    /// </summary>
    public class ContactsService
    {
        private static readonly XNamespace Atom = "http://www.w3.org/2005/Atom", Gd = "http://schemas.google.com/g/2005";
        private readonly OAuth2Parameters parameters;

        public ContactsService(OAuth2Parameters parameters)
        {
            this.parameters = parameters;
        }

        /// <summary>
        /// groupId null reads every contact; else only the members of that group.
        /// </summary>
        public IList<ContactEntry> GetContacts(string feedUri, string groupId)
        {
            string uri = groupId == null ? feedUri : feedUri + (feedUri.Contains("?") ? "&" : "?") + "group=" + Uri.EscapeDataString(groupId);
            return Entries(uri).Select(entry => new ContactEntry
            {
                Name = new Name { FullName = (string)entry.Elements(Gd + "name").Elements(Gd + "fullName").FirstOrDefault() },
                Organizations = entry.Elements(Gd + "organization").Select(o => new Organization { Name = (string)o.Element(Gd + "orgName") }).ToList(),
                Phonenumbers = entry.Elements(Gd + "phoneNumber").Select(p => new PhoneNumber { Rel = (string)p.Attribute("rel"), Value = p.Value }).ToList()
            }).ToList();
        }

        public IList<GroupEntry> GetGroups(string feedUri)
        {
            return Entries(feedUri).Select(entry => new GroupEntry { Id = (string)entry.Element(Atom + "id"), Title = (string)entry.Element(Atom + "title") })
                .ToList();
        }

        private IEnumerable<XElement> Entries(string uri)
        {
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.Authorization] = "Bearer " + parameters.AccessToken;
                client.Headers["GData-Version"] = "3.0";
                return XDocument.Load(new MemoryStream(client.DownloadData(uri))).Root.Elements(Atom + "entry");
            }
        }
    }
}
