/*
 * Holds the SyncHdr of a SyncML message. A received header fills only RespURI and the source
 * LocURI from its node. An outgoing header is set up through the setters and written by Write,
 * which SyncmlPacket calls with the packet's target URI and a flag for hiding credentials.
 * Session, message id, user name, password and the initialization flag are used only when writing.
 */
using System;
using System.Text;
using log4net;
using System.Xml;

namespace Zalvelor.SyncmlTransport
{
    public class SyncmlHeader
    {
        public const string ElementName = "SyncHdr";
        /// <summary>
        /// Written unchanged into the header's Meta as MaxMsgSize on every write.
        /// </summary>
        private const int MaxMsgSize = 73728;

        private string sessionId;
        private int messageId;
        private string sourceLocUri;
        private string userName;
        private string password;
        private bool isInitialization;
        /// <summary>
        /// Set only by the parsing constructor; headers built with the parameterless constructor
        /// leave it null.
        /// </summary>
        private readonly string respUri;
        /// <summary>
        /// Defaults to 1.1, which the two mapping methods also use for any unlisted enum value.
        /// </summary>
        private SyncmlVersion version = SyncmlVersion.Version_1_1;

        public SyncmlHeader()
        {
        }

        public SyncmlVersion Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
            }
        }

        /// <summary>
        /// The paths use the ns prefix, so the manager must map it to the packet's namespace.
        /// Absent nodes leave the fields null.
        /// </summary>
        public SyncmlHeader(XmlNode node, XmlNamespaceManager namespaceManager)
        {
            var respUriNode = node.SelectSingleNode("ns:RespURI", namespaceManager);
            if (null != respUriNode)
                respUri = respUriNode.InnerText;

            var sourceLocUriNode = node.SelectSingleNode("ns:Source/ns:LocURI", namespaceManager);
            if (null != sourceLocUriNode)
                sourceLocUri = sourceLocUriNode.InnerText;
        }

        public string SessionId
        {
            get { return sessionId; }
            set { sessionId = value; }
        }

        public int MessageId
        {
            get { return messageId; }
            set { messageId = value; }
        }

        public string SourceLocUri
        {
            get { return sourceLocUri; }
            set { sourceLocUri = value; }
        }

        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        public bool IsInitialization
        {
            get { return isInitialization; }
            set { isInitialization = value; }
        }

        public string RespUri
        {
            get { return respUri; }
        }

        /// <summary>
        /// Maps the version to VerDTD text: Version_1_0 gives 1.0 and anything else gives 1.1.
        /// </summary>
        private string SyncmlVersionToVerDtd()
        {
            switch (version)
            {
                case SyncmlVersion.Version_1_0:
                    return "1.0";
                case SyncmlVersion.Version_1_1:
                    return "1.1";
                default:
                    return "1.1";
            }
        }

        private string SyncmlVersionToVerProto()
        {
            switch (version)
            {
                case SyncmlVersion.Version_1_0:
                    return "SyncML/1.0";
                case SyncmlVersion.Version_1_1:
                    return "SyncML/1.1";
                default:
                    return "SyncML/1.1";
            }
        }

        /// <summary>
        /// Writes the header elements in a fixed order: VerDTD, VerProto, SessionID, MsgID, Target,
        /// Source, optional Cred, then Meta. The target URI is passed in rather than stored here.
        /// </summary>
        public void Write(XmlWriter writer, string targetUri, bool skipUserNamePassword)
        {
            writer.WriteStartElement(ElementName);
            writer.WriteElementString("VerDTD", SyncmlVersionToVerDtd());
            writer.WriteElementString("VerProto", SyncmlVersionToVerProto());
            writer.WriteElementString("SessionID", sessionId);
            writer.WriteElementString("MsgID", messageId.ToString());

            writer.WriteStartElement("Target");
            writer.WriteElementString("LocURI", targetUri);
            writer.WriteEndElement();

            writer.WriteStartElement("Source");
            writer.WriteElementString("LocURI", sourceLocUri);
            writer.WriteEndElement();

            // Credentials are sent only while IsInitialization is true, as basic auth in base64.
            if (isInitialization)
            {
                writer.WriteStartElement("Cred");

                writer.WriteStartElement("Meta");
                writer.WriteElementString("Format", SyncmlConstants.SyncNamespace, "b64");
                writer.WriteElementString("Type", SyncmlConstants.SyncNamespace, "syncml:auth-basic");
                writer.WriteEndElement();

                string data;
                // The logging path puts placeholder text in place of the credential, so ToString
                // output does not carry it.
                if(skipUserNamePassword) data = "==Removed by logging facility==";
                else
                {
                    // The credential is user:password in UTF-8, then base64. For example, user a
                    // and password b give a:b and then YTpi.
                    var byteData = Encoding.UTF8.GetBytes(userName + ":" + password);
                    data = Convert.ToBase64String(byteData);
                }

                writer.WriteElementString("Data", data);

                writer.WriteEndElement();
            }

            writer.WriteStartElement("Meta");
            writer.WriteElementString("MaxMsgSize", SyncmlConstants.SyncNamespace, MaxMsgSize.ToString());
            writer.WriteEndElement();

            writer.WriteEndElement();
        }
    }
}
