using System.Collections.Generic;
using System.Xml;

namespace Zalvelor.SyncmlTransport
{
    public class Sync : SyncBodyItem
    {
        public const string ElementName = "Sync";

        private string targetLocalUri;

        /// <summary>
        /// Gets and sets the targetLocalUri field.
        /// </summary>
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

        private string sourceLocalUri;

        /// <summary>
        /// Gets and sets the sourceLocalUri field.
        /// </summary>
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

        private readonly List<Add> addsList = new List<Add>();

        public IList<Add> AddsList
        {
            get
            {
                return addsList;
            }
        }

        /// <summary>
        /// Initialized new instance of Sync class.
        /// </summary>
        public Sync() : base("Sync")
	    {
	    }

        /// <summary>
        /// Initialized new instance of Sync class using XmlNode.
        /// </summary>
        /// <param name="node">XmlNode used for parsing.</param>
        /// <param name="namespaceManager">XmlNamespaceManager used for parsing.</param>
        public Sync(XmlNode node, XmlNamespaceManager namespaceManager) : base("Sync", node, namespaceManager)
        {
            XmlNodeList adds = node.SelectNodes("ns:Add", namespaceManager);

            foreach (XmlNode add in adds)
            {
                addsList.Add(new Add(add, namespaceManager));
            }
        }

        protected override void InternalWrite(XmlWriter writer)
        {
            writer.WriteStartElement("Target");
            writer.WriteElementString("LocURI", targetLocalUri);
            writer.WriteEndElement();
            writer.WriteStartElement("Source");
            writer.WriteElementString("LocURI", sourceLocalUri);
            writer.WriteEndElement();
        }
    }
}
