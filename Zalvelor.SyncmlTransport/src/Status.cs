using System.Xml;

namespace Zalvelor.SyncmlTransport
{
    /// <summary>
    /// A SyncML Status command. Null fields are left out when written; TargetRef, SourceRef and
    /// NextAnchor are not read from a parsed node.
    /// </summary>
    public class Status : SyncBodyItem
    {
        public const string ElementName = "Status";

        private int? msgRef;
        private int? cmdRef;
        private string cmd;
        private int? data;
        private string targetRef;
        private string sourceRef;
        private string nextAnchor;


        /// <summary>
        /// Gets and sets the MsgRef field.
        /// </summary>
        public int? MsgRef
        {
            get { return msgRef; }
            set { msgRef = value; }
        }

        /// <summary>
        /// Gets and sets the CmdRef field.
        /// </summary>
        public int? CmdRef
        {
            get { return cmdRef; }
            set { cmdRef = value; }
        }

        /// <summary>
        /// Gets and sets the Cmd field.
        /// </summary>
        public string Cmd
        {
            get { return cmd; }
            set { cmd = value; }
        }

        /// <summary>
        /// Gets and sets the Data field.
        /// </summary>
        public int? Data
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// Gets and sets the TargetRef field.
        /// </summary>
        public string TargetRef
        {
            get { return targetRef; }
            set { targetRef = value; }
        }

        /// <summary>
        /// Gets and sets the SourceRef field.
        /// </summary>
        public string SourceRef
        {
            get { return sourceRef; }
            set { sourceRef = value; }
        }

        /// <summary>
        /// Gets and sets the NextAnchor field.
        /// </summary>
        public string NextAnchor
        {
            get { return nextAnchor; }
            set { nextAnchor = value; }
        }


        /// <summary>
        /// Initialized new instance of Status class.
        /// </summary>
        public Status() : base("Status")
        {
        }

        /// <summary>
        /// Initialized new instance of Status class using XmlNode.
        /// </summary>
        /// <param name="node">XmlNode used for parsing.</param>
        /// <param name="namespaceManager">XmlNamespaceManager used for parsing.</param>
        public Status(XmlNode node, XmlNamespaceManager namespaceManager) : base("Status", node, namespaceManager)
        {
            XmlNode msgRef = node.SelectSingleNode("ns:MsgRef", namespaceManager);
            if (msgRef != null)
                this.msgRef = Helper.TryParse(msgRef.InnerText);
            XmlNode cmdRef = node.SelectSingleNode("ns:CmdRef", namespaceManager);
            if (cmdRef != null)
                this.cmdRef = Helper.TryParse(cmdRef.InnerText);
            XmlNode cmd = node.SelectSingleNode("ns:Cmd", namespaceManager);
            if (cmd != null)
                this.cmd = cmd.InnerText;
            XmlNode data = node.SelectSingleNode("ns:Data", namespaceManager);
            if (data != null)
                this.data = Helper.TryParse(data.InnerText);
        }

        /// <summary>
        /// Elements are written in a fixed order: MsgRef, CmdRef, Cmd, TargetRef, SourceRef, Data,
        /// then Item.
        /// </summary>
        protected override void InternalWrite(XmlWriter writer)
        {
            if (msgRef != null)
                writer.WriteElementString("MsgRef", this.msgRef.ToString());
            if (cmdRef != null)
                writer.WriteElementString("CmdRef", this.cmdRef.ToString());
            if (cmd != null)
                writer.WriteElementString("Cmd", this.cmd);
            if (targetRef != null)
                writer.WriteElementString("TargetRef", this.targetRef);
            if (sourceRef != null)
                writer.WriteElementString("SourceRef", this.sourceRef);
            if (data != null)
                writer.WriteElementString("Data", this.data.ToString());

            if (nextAnchor != null)
            {
                writer.WriteStartElement("Item");
                writer.WriteStartElement("Data");

                // Anchor sits in the syncml:metinf namespace, so its child Next carries that
                // namespace too.
                writer.WriteStartElement("Anchor", "syncml:metinf");
                writer.WriteElementString("Next", nextAnchor);
                writer.WriteEndElement();

                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
    }
}
