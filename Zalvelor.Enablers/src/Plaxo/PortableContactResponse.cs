/*
 * Holds a Portable Contacts XML response for XmlSerializer. The root element is "response", each
 * repeated "entry" element becomes one item of Entries, and the three paging counters are read
 * from their own elements. A missing counter element leaves that integer at zero.
 */
using System.Xml.Serialization;

namespace Zalvelor.Enablers.Plaxo
{
    [System.SerializableAttribute()]
    [XmlRootAttribute("response")]
    public class PortableContactResponse
    {
        private PortableContact[] entries;
        private int totalResults;
        private int startIndex;
        private int itemsPerPage;

        [XmlElement("entry")]
        public PortableContact[] Entries
        {
            get { return entries; }
            set { this.entries = value; }
        }

        [XmlElement("totalResults")]
        public int TotalResults
        {
            get { return totalResults; }
            set { this.totalResults = value; }
        }

        [XmlElement("startIndex")]
        public int StartIndex
        {
            get { return startIndex; }
            set { this.startIndex = value; }
        }

        [XmlElement("itemsPerPage")]
        public int ItemsPerPage
        {
            get { return itemsPerPage; }
            set { this.itemsPerPage = value; }
        }
    }
}
