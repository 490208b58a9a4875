/*
 * XML shape of an address book reply: root "addressbook", a request-status string, and repeated
 * "contact" elements collected into Contacts.
 */
using System.Xml.Serialization;

namespace Zalvelor.Enablers
{
    [System.SerializableAttribute()]
    [XmlRoot("addressbook")]
    public class YahooAddressBook
    {
        [XmlElement("request-status")]
        public string RequestStatus;
        [XmlElement("contact")]
        public YahooContact[] Contacts;
    }
}
