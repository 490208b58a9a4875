/*
 * Reads the payload of a server Results command from Item/Data. It takes the bare text of a
 * leading CDATA section, or else the raw inner XML, and writing adds no body content.
 */
using System.Xml;

namespace Zalvelor.SyncmlTransport
{
    public class Results : SyncBodyItem
    {
        public const string ElementName = "Results";

        private readonly string data = string.Empty;
        public string Data
        {
            get {
                return data;
            }
        }

        public Results(XmlNode node, XmlNamespaceManager namespaceManager) : base("Results", node, namespaceManager)
        {
            XmlNode dataNode = node.SelectSingleNode("ns:Item/ns:Data", namespaceManager);
            if (dataNode != null)
            {
                XmlNode cdataNode = dataNode.FirstChild;
                // Only the first child of Data is tested; if it is not CDATA, InnerXml keeps any
                // child elements as markup. Without Item/Data, Data stays empty.
                if ((cdataNode != null) && (XmlNodeType.CDATA == cdataNode.NodeType))
                {
                    data = cdataNode.InnerText;
                    return;
                }

                data = dataNode.InnerXml;
            }
        }

        protected override void InternalWrite(XmlWriter writer)
        {
        }
    }
}
