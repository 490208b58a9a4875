/*
 * Writes the body of a Get command that requests device information: a Meta Type in the
 * syncml:metinf namespace naming the devinf MIME type, then an Item whose Target LocURI is
 * ./devinf11.
 */
using System.Xml;

namespace Zalvelor.SyncmlTransport
{
    public class Get : SyncBodyItem
    {
        public Get() : base("Get")
        {
        }

        protected override void InternalWrite(XmlWriter writer)
        {
            writer.WriteStartElement("Meta");
            writer.WriteElementString("Type", "syncml:metinf", "application/vnd.syncml-devinf+xml");
            writer.WriteEndElement();

            writer.WriteStartElement("Item");
            writer.WriteStartElement("Target");
            writer.WriteElementString("LocURI", "./devinf11");
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }
}
