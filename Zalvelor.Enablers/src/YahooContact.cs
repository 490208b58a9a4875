using System.Xml.Serialization;

namespace Zalvelor.Enablers
{
    /// <summary>
    /// One contact element of the Yahoo contacts feed; every element is optional.
    /// </summary>
    [System.SerializableAttribute()]
    public class YahooContact
    {
        [XmlElement("first-name")]
        public string FirstName;
        [XmlElement("last-name")]
        public string LastName;
        [XmlElement("company")]
        public string Company;
        [XmlElement("home-phone")]
        public string HomePhone;
        [XmlElement("work-phone")]
        public string WorkPhone;
        [XmlElement("mobile-phone")]
        public string MobilePhone;
        [XmlElement("fax")]
        public string Fax;
    }
}
