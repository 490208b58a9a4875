// Stand-in of the Google GData contacts library (not served): only the members the program calls.
using System.Collections.Generic;
using Google.GData.Extensions;

namespace Google.GData.Contacts
{
    /// <summary>
    /// One entry of the contacts feed.
    /// </summary>
    public class ContactEntry
    {
        public Name Name { get; set; }
        public IList<Organization> Organizations { get; set; }
        public IList<PhoneNumber> Phonenumbers { get; set; }
    }

    /// <summary>
    /// One entry of the groups feed; Id is what a contacts query names the group by.
    /// </summary>
    public class GroupEntry
    {
        public string Id { get; set; }
        public string Title { get; set; }
    }
}
