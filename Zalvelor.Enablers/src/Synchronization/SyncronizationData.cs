/*
 * XML-serializable container, rooted at "SyncronizationData", holding received Skype contacts as
 * repeated "SourceSkypeContacts" elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Zalvelor.Skype;

namespace Zalvelor.Enablers.Synchronization
{
    [XmlRootAttribute("SyncronizationData")]
    [System.SerializableAttribute()]
    public class SyncronizationData
    {
        [XmlElement("SourceSkypeContacts")]
        public List<SkypeContact> ReceivedSkypeContacts { get; set; }
    }
}
