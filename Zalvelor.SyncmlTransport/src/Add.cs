/*
 * Reads an incoming Add command from its XML node and keeps the item's metinf Type and the text of
 * its Item/Data. No write method is defined here.
 */
using System.Xml;

namespace Zalvelor.SyncmlTransport
{
    public class Add : SyncBodyItem
    {
        private const string ElementName = "Add";

        private readonly string itemType;
        private readonly string data;

        public string ItemType
        {
            get { return itemType; }
        }

        public string Data
        {
            get { return data; }
        }

        public Add(XmlNode node, XmlNamespaceManager namespaceManager)
            : base(ElementName, node, namespaceManager)
        {
            // The Type comes from Item/Meta first and falls back to a command-level Meta only when
            // the item has none. Both values stay null when absent.
            var metaNode = node.SelectSingleNode("ns:Item/ns:Meta/metinf:Type", namespaceManager)
                      ??
                      node.SelectSingleNode("ns:Meta/metinf:Type", namespaceManager);
            if (null != metaNode) itemType = metaNode.InnerText;


            var dataNode = node.SelectSingleNode("ns:Item/ns:Data", namespaceManager);
            if (null != dataNode) data = dataNode.InnerText;
        }
    }
}
