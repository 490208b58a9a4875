/*
 * Builds the outgoing Put command that announces this client's device information. It writes a
 * Meta type, then an Item whose Data holds a DevInf block with fixed manufacturer, model and
 * version values. That block also carries the device id and datastore reference given to the
 * constructor, the accepted and sent vCard formats, and the sync capabilities. It is built only
 * from those two constructor values.
 */
using System.Xml;

namespace Zalvelor.SyncmlTransport
{
    public class Put : SyncBodyItem
    {
        private const string ElementName = "Put";

        private readonly string devId;
        private readonly string sourceRef;

        public Put(string devId, string sourceRef)
            : base(ElementName)
        {
            this.devId = devId;
            this.sourceRef = sourceRef;
        }

        protected override void InternalWrite(XmlWriter writer)
        {
            writer.WriteStartElement("Meta");
            // The Meta Type is in the metinf namespace and names the devinf content type carried
            // in Data.
            writer.WriteElementString("Type", SyncmlConstants.SyncNamespace, "application/vnd.syncml-devinf+xml");
            writer.WriteEndElement();

            writer.WriteStartElement("Item");
            writer.WriteStartElement("Source");
            writer.WriteElementString("LocURI", "./devinf11");
            writer.WriteEndElement();
            writer.WriteStartElement("Data");
            // DevInf switches to the syncml:devinf namespace, the same one DeviceInformation
            // reads.
            writer.WriteStartElement("DevInf", "syncml:devinf");
            writer.WriteElementString("VerDTD", "1.1");
            writer.WriteElementString("Man", "SharpSyncLib");
            writer.WriteElementString("Mod", "SharpSyncLib");
            writer.WriteElementString("SwV", "0.0.5.3");
            writer.WriteElementString("DevID", devId);
            writer.WriteElementString("DevTyp", "workstation");
            writer.WriteElementString("UTC", "");
            writer.WriteElementString("SupportNumberOfChanges", "");

            writer.WriteStartElement("DataStore");
            writer.WriteElementString("SourceRef", sourceRef);

            // Pref entries come first: vCard 2.1 is preferred for both receiving and sending, with
            // 3.0 as an alternative.
            WriteRx(writer, "Rx-Pref", @"text/x-vcard", "2.1");
            WriteRx(writer, "Rx", @"text/x-vcard", "2.1");
            WriteRx(writer, "Rx", @"text/vcard", "3.0");
            WriteRx(writer, "Tx-Pref", @"text/x-vcard", "2.1");
            WriteRx(writer, "Tx", @"text/x-vcard", "2.1");
            WriteRx(writer, "Tx", @"text/vcard", "3.0");

            writer.WriteStartElement("SyncCap");
            writer.WriteElementString("SyncType", "1");
            writer.WriteElementString("SyncType", "2");
            writer.WriteElementString("SyncType", "3");
            writer.WriteElementString("SyncType", "4");
            writer.WriteElementString("SyncType", "5");
            writer.WriteElementString("SyncType", "6");

            // These calls close SyncCap, then DataStore, DevInf, Data and Item; dropping one would
            // leave later elements nested wrongly.
            writer.WriteEndElement();


            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes one content type entry under the given element name; it is used for Rx, Tx and
        /// their preferred forms.
        /// </summary>
        private static void WriteRx(XmlWriter writer, string rxType, string contentType, string version)
        {
            writer.WriteStartElement(rxType);

            writer.WriteElementString("CTType", contentType);
            writer.WriteElementString("VerCT", version);

            writer.WriteEndElement();
        }
    }
}
