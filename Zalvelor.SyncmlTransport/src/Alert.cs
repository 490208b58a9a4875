/*
 * Models the Alert command in both directions. The XML constructor takes the next anchor and the
 * integer Data from a received Alert. The parameterless constructor and the property setters
 * prepare an outgoing one, which InternalWrite writes as Data, an Item with Target and Source
 * URIs, and an anchor and size Meta block. A received Alert fills only NextAnchor and Data; the
 * URIs and LastAnchor are set only by callers.
 */
using System.Reflection;
using System.Xml;
using log4net;

namespace Zalvelor.SyncmlTransport
{
    public class Alert
        : SyncBodyItem
    {
        private static readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Written unchanged into every outgoing Alert's Meta as MaxObjSize.
        /// </summary>
        private const int MaxObjSize = 262144;
        public const string ElementName = "Alert";

        private int data;
        private string targetLocalUri;
        private string sourceLocalUri;
        private string lastAnchor;
        private string nextAnchor;

        public int Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
            }
        }

        public string TargetLocalUri
        {
            get
            {
                return targetLocalUri;
            }
            set
            {
                targetLocalUri = value;
            }
        }

        public string SourceLocalUri
        {
            get
            {
                return sourceLocalUri;
            }
            set
            {
                sourceLocalUri = value;
            }
        }

        public string LastAnchor
        {
            get
            {
                return lastAnchor;
            }
            set
            {
                lastAnchor = value;
            }
        }

        public string NextAnchor
        {
            get
            {
                return nextAnchor;
            }
            set
            {
                nextAnchor = value;
            }
        }


        public Alert() : base(ElementName)
        {

        }

        public Alert(XmlNode node, XmlNamespaceManager namespaceManager)
            : base(ElementName, node, namespaceManager)
        {
            // Anchor elements use the metinf prefix, so the namespace manager must map both ns and
            // metinf, as SyncmlPacket does.
            var dataNode = node.SelectSingleNode("ns:Item/ns:Meta/metinf:Anchor/metinf:Next", namespaceManager);
            if (null != dataNode)
            {
                NextAnchor = dataNode.InnerText;
            }

            // Data holds the alert code, so text such as 205 becomes 205. Non-numeric text is only
            // logged, and Data keeps its previous value, which is 0 for a freshly parsed Alert.
            dataNode = node.SelectSingleNode("ns:Data", namespaceManager);
            if(null != dataNode)
            {
                int tempData;
                if(!int.TryParse(dataNode.InnerText, out tempData))
                {
                    log.WarnFormat("Error to parse integer from [{0}] of ns:Data of Alert: {1}",
                                   dataNode.InnerText, node.OuterXml);
                }
                else
                {
                    data = tempData;
                }
            }
        }

        protected override void InternalWrite(XmlWriter writer)
        {
            // Data is written first, for example 205 for SyncTypeRefreshFromServer, before the
            // Item block.
            writer.WriteElementString("Data", Data.ToString());

            writer.WriteStartElement("Item");
            writer.WriteStartElement("Target");
            writer.WriteElementString("LocURI", targetLocalUri);
            writer.WriteEndElement();

            writer.WriteStartElement("Source");
            writer.WriteElementString("LocURI", sourceLocalUri);
            writer.WriteEndElement();

            writer.WriteStartElement("Meta");
            writer.WriteStartElement("Anchor", SyncmlConstants.SyncNamespace);
            writer.WriteElementString("Last", lastAnchor);
            writer.WriteElementString("Next", NextAnchor);
            writer.WriteEndElement();

            // MaxObjSize sits inside Meta beside Anchor; the next two calls close Meta and then
            // Item.
            writer.WriteElementString("MaxObjSize", SyncmlConstants.SyncNamespace, MaxObjSize.ToString());
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }

}
