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
            XmlNode item = node.SelectSingleNode("ns:Item/ns:Data", namespaceManager);
            if (item != null)
            {
                XmlNode cdataNode = item.FirstChild;
                if ((cdataNode != null) && (XmlNodeType.CDATA == cdataNode.NodeType))
                {
                    data = cdataNode.InnerText;
                    return;
                }

                data = item.InnerXml;
            }
        }

        protected override void InternalWrite(XmlWriter writer)
        {
        }
    }
}
