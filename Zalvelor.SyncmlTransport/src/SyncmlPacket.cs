/*
 * Represents a whole SyncML message: a header, an ordered list of body commands and a Final flag.
 * The string constructor parses a received message. It takes the namespace from the root's xmlns
 * attribute and turns each known body child into an Alert, Status, Results or Sync. The other
 * constructor starts an empty outgoing packet. GetFullString and ToString both serialize through
 * WriteXml and differ only in whether credentials are masked.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using log4net;

namespace Zalvelor.SyncmlTransport
{
    public class SyncmlPacket
    {
        private static readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private SyncmlHeader header;
        private readonly List<SyncBodyItem> syncBodyItems = new List<SyncBodyItem>();
        private bool isFinal;
        /// <summary>
        /// Passed to the header as the Target LocURI on each write; it starts empty.
        /// </summary>
        private string targetUri = string.Empty;

        public SyncmlPacket()
        {
            header = new SyncmlHeader();
        }

        public SyncmlPacket(
            string stringToParse)
        {
            var syncmlDoc = new XmlDocument();
            syncmlDoc.LoadXml(stringToParse);

            var docElement = syncmlDoc.DocumentElement;
            // The root must declare a default namespace, and whatever value it has is mapped to ns
            // rather than a fixed namespace.
            var usedNamespace = docElement.Attributes["xmlns"];
            if(null == usedNamespace)
                throw new SyncmlSyncException(ExceptionType.InvalidContent, "Namespace attribute not found");
            var namespaceUri = usedNamespace.Value;
            log.DebugFormat("Used namespace: {0}", namespaceUri);

            var syncMgr = new XmlNamespaceManager(syncmlDoc.NameTable);
            syncMgr.AddNamespace("ns", namespaceUri);
            // metinf is mapped as well because Alert and Add read metinf elements.
            syncMgr.AddNamespace("metinf", "syncml:metinf");

            var headerNode = docElement.SelectSingleNode("/ns:SyncML/ns:SyncHdr", syncMgr);
            if(null == headerNode)
                throw new SyncmlSyncException(ExceptionType.InvalidContent, "SyncHdr not found");
            header = new SyncmlHeader(headerNode, syncMgr);

            var bodyNode = docElement.SelectSingleNode("/ns:SyncML/ns:SyncBody", syncMgr);
            var bodyChilds = bodyNode.ChildNodes;
            // Children are matched by node Name, so an element with a prefix would not match.
            // Unknown children are skipped, and the list keeps document order.
            foreach (XmlNode item in bodyChilds)
            {
                SyncBodyItem bodyItem = null;
                switch (item.Name)
                {
                    case Alert.ElementName:
                        bodyItem = new Alert(item, syncMgr);
                        break;
                    case Status.ElementName:
                        bodyItem = new Status(item, syncMgr);
                        break;
                    case Results.ElementName:
                        bodyItem = new Results(item, syncMgr);
                        break;
                    case Sync.ElementName:
                        bodyItem = new Sync(item, syncMgr);
                        break;
                    case SyncmlConstants.Final:
                        isFinal = true;
                        break;
                    default:
                        // unknown node
                        break;
                }

                if (null != bodyItem)
                    syncBodyItems.Add(bodyItem);
            }
        }

        public SyncmlHeader Header
        {
            get { return header; }
            set { header = value; }
        }

        public IList<SyncBodyItem> SyncBodyItems
        {
            get { return syncBodyItems; }
        }

        public bool IsFinal
        {
            get { return isFinal; }
            set { isFinal = value; }
        }

        public string TargetUri
        {
            get { return targetUri; }
            set { targetUri = value; }
        }

        /// <summary>
        /// The declaration is written by hand because the writer targets a StringWriter, and the
        /// writer would declare that writer's UTF-16 encoding. utf-8 matches what HttpSender sends.
        /// </summary>
        private string IntenalToString(bool skipUsernamePassword)
        {
            string xmlString;
            using (var stream = new StringWriter())
            {
                stream.WriteLine(@"<?xml version=""1.0"" encoding=""utf-8""?>");

                var wrSettings = new XmlWriterSettings();
                wrSettings.OmitXmlDeclaration = true; // "<?xml version="1.0" encoding="utf-8"?>"
                wrSettings.CloseOutput = true;
                wrSettings.Encoding = new UTF8Encoding(false);
                wrSettings.Indent = true;

                // The writer must be disposed before the text is read so that everything is
                // flushed. CloseOutput closes the StringWriter too, which still returns its text
                // afterwards.
                using (var writer = XmlWriter.Create(stream, wrSettings))
                    WriteXml(writer, skipUsernamePassword);

                xmlString = stream.ToString();
            }

            return xmlString;
        }

        public string GetFullString()
        {
            return IntenalToString(false);
        }

        public override string ToString()
        {
            return IntenalToString(true);
        }

        private void WriteXml(XmlWriter writer, bool skipUsernamePassword)
        {
            writer.WriteStartDocument();
            writer.WriteStartElement("SyncML", SyncmlConstants.SyncMainNamespace); //"SyncML", "SYNCML:SYNCML1.1"

            Header.Write(writer, targetUri, skipUsernamePassword);

            writer.WriteStartElement("SyncBody");

            // Items receive 1-based positions, so three items are written with 1, 2 and 3.
            var count = syncBodyItems.Count;
            for (int i = 0; i < count; i++) 
                syncBodyItems[i].Write(writer, i + 1);

            // Final is written as an empty element after the last command.
            if (isFinal)
            {
                writer.WriteStartElement(SyncmlConstants.Final);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        /// <summary>
        /// Returns the first Status whose Cmd equals cmdName exactly, or null when none does.
        /// </summary>
        public Status GetStatusByCmd(string cmdName)
        {
            foreach (var item in syncBodyItems)
            {
                var status = item as Status;
                if (null != status && status.Cmd == cmdName) return status;
            }

            return null;
        }

        /// <summary>
        /// Returns the first item of type T, including subclasses, or null if there is none.
        /// </summary>
        public T GetFirstBodyItem<T>() where T : SyncBodyItem
        {
            foreach (var item in syncBodyItems)
                if(item is T)
                    return (T)item;
            return null;
        }
    }
}
