using System.Xml;
using log4net;
using System.Reflection;
using Zalvelor.Globals;

namespace Zalvelor.SyncmlTransport
{
    /// <summary>
    /// Represents the base Etity of SyncBodyItem.
    /// </summary>
    public abstract class SyncBodyItem
    {
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);


        private int cmdId;
        private readonly string itemName;

        /// <summary>
        /// Gets the Command Identificator.
        /// </summary>
        public int CmdId
        {
            get { return cmdId; }
        }

        protected SyncBodyItem(string itemName)
        {
            this.itemName = itemName;
        }

        /// <summary>
        /// Initializes new instance of SyncBodyItem.
        /// </summary>
        /// <param name="itemName">The name of SyncBodyItem.</param>
        /// <param name="node">XmlNode that the omputed value are stored.</param>
        /// <param name="namespaceManager">Namespace manager used for processing.</param>
        protected SyncBodyItem(string itemName, XmlNode node, XmlNamespaceManager namespaceManager)
        {
            this.itemName = itemName;

            XmlNode cmdID = node.SelectSingleNode("ns:CmdID", namespaceManager);
            if (cmdID != null)
            {
                int parsedCmdId;
                // A CmdID that is not a number is logged, and CmdId stays 0.
                if (!int.TryParse(cmdID.InnerText, out parsedCmdId))
                {
                    log.WarnFormat("Error to parse integer from [{0}] of ns:CmdID of: {1}", cmdID.InnerText, node.OuterXml);
                    return;
                }
                
                cmdId = parsedCmdId;
            }
        }

        /// <summary>
        /// Writes the internal content of command.
        /// </summary>
        /// <param name="writer">XmlWriter use for writing.</param>
        protected virtual void InternalWrite(XmlWriter writer)
        {
        }

        /// <summary>
        /// Writes the object to XmlWriter.
        /// </summary>
        /// <param name="writer">XmlWriter use for writing.</param>
        /// <param name="cmdIdParameter">Command Id of written command.</param>
        public void Write(XmlWriter writer, int cmdIdParameter)
        {
            // The ID is stored at write time, so CmdId reflects the last ID this item was sent
            // with.
            cmdId = cmdIdParameter;
            writer.WriteStartElement(itemName);
            writer.WriteElementString("CmdID", cmdIdParameter.ToString());
            // Subclasses write their content between CmdID and the closing tag.
            InternalWrite(writer);
            writer.WriteEndElement();
        }
    }
}
