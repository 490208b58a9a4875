// Stand-in of a SyncML 1.1 contacts server (as Zyb or Vodafone 360 run it) for this program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace ServiceStandIn
{
    /// <summary>
    /// Login (basic credentials, 212), Alert and device info, then the contacts as Add items, a few per
    /// message, Final on the last.
    /// </summary>
    internal sealed class SyncmlService
    {
        private const string MetInf = "syncml:metinf";
        private const int ContactsPerMessage = 3;
        // The next contact to send, for each session that has logged in and been alerted.
        private readonly Dictionary<string, int> sessions = new Dictionary<string, int>();
        private XmlNamespaceManager ns;
        private int cmdId;

        public string Answer(string request, Account account, IList<Contact> contacts, string anchor)
        {
            var doc = new XmlDocument();
            doc.LoadXml(request);
            ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("s", doc.DocumentElement.NamespaceURI);
            ns.AddNamespace("m", MetInf);
            cmdId = 0;
            XmlNode header = doc.SelectSingleNode("/s:SyncML/s:SyncHdr", ns);
            XmlNode body = doc.SelectSingleNode("/s:SyncML/s:SyncBody", ns);
            string sessionId = Text(header, "s:SessionID"), msgId = Text(header, "s:MsgID");
            string client = Text(header, "s:Source/s:LocURI"), server = Text(header, "s:Target/s:LocURI");

            var stream = new MemoryStream();
            var settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true, NewLineHandling = NewLineHandling.Entitize };
            using (XmlWriter w = XmlWriter.Create(stream, settings))
            {
                w.WriteStartElement("SyncML", "SYNCML:SYNCML1.1");
                w.WriteStartElement("SyncHdr");
                w.WriteElementString("VerDTD", "1.1");
                w.WriteElementString("VerProto", "SyncML/1.1");
                w.WriteElementString("SessionID", sessionId);
                w.WriteElementString("MsgID", msgId);
                LocUri(w, "Target", client);
                LocUri(w, "Source", server);
                w.WriteEndElement();
                w.WriteStartElement("SyncBody");
                bool final = true;
                int next;
                XmlNode cred = header.SelectSingleNode("s:Cred", ns);
                if (cred != null)
                    Login(w, body, cred, account, sessionId, msgId, client, server, anchor);
                else if (sessions.TryGetValue(sessionId, out next))
                    final = SendContacts(w, body, contacts, next, sessionId, msgId, client, server);
                else
                    Status(w, msgId, "0", "SyncHdr", client, server, 407, null);
                if (final)
                {
                    w.WriteStartElement("Final");
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndElement();
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        private void Login(XmlWriter w, XmlNode body, XmlNode cred, Account account, string sessionId, string msgId,
            string client, string server, string anchor)
        {
            string pair = null;
            try
            {
                pair = Encoding.UTF8.GetString(Convert.FromBase64String(Text(cred, "s:Data") ?? ""));
            }
            catch (FormatException)
            {
            }
            // Only syncml:auth-basic is accepted and anything else gets 401, whereas SyncML 1.1
            // also defines syncml:auth-md5.
            if (Text(cred, "s:Meta/m:Type") != "syncml:auth-basic" || !account.Matches(pair))
            {
                Status(w, msgId, "0", "SyncHdr", client, server, 401, null);
                return;
            }
            Status(w, msgId, "0", "SyncHdr", client, server, 212, null);
            XmlNode alert = null;
            foreach (XmlNode command in body.SelectNodes("s:*", ns))
            {
                string cmdRef = Text(command, "s:CmdID");
                string target = Text(command, "s:Item/s:Target/s:LocURI"), source = Text(command, "s:Item/s:Source/s:LocURI");
                switch (command.LocalName)
                {
                    case "Alert":
                        bool known = target == "./contacts" || target == "contacts";
                        Status(w, msgId, cmdRef, "Alert", target, source, known ? 200 : 404, Text(command, "s:Item/s:Meta/m:Anchor/m:Next"));
                        alert = known ? command : null;
                        break;
                    case "Put":
                        Status(w, msgId, cmdRef, "Put", null, source, 200, null);
                        break;
                    case "Get":
                        Status(w, msgId, cmdRef, "Get", target, null, 200, null);
                        w.WriteStartElement("Results");
                        w.WriteElementString("CmdID", (++cmdId).ToString());
                        w.WriteElementString("MsgRef", msgId);
                        w.WriteElementString("CmdRef", cmdRef);
                        w.WriteStartElement("Meta");
                        w.WriteElementString("Type", MetInf, "application/vnd.syncml-devinf+xml");
                        w.WriteEndElement();
                        w.WriteStartElement("Item");
                        LocUri(w, "Source", target);
                        w.WriteStartElement("Data");
                        w.WriteStartElement("DevInf", "syncml:devinf");
                        w.WriteElementString("VerDTD", "1.1");
                        w.WriteElementString("Man", "ServiceStandIn");
                        w.WriteElementString("Mod", "SyncML 1.1 contacts server");
                        w.WriteElementString("DevID", server);
                        w.WriteElementString("DevTyp", "server");
                        w.WriteEndElement();
                        w.WriteEndElement();
                        w.WriteEndElement();
                        w.WriteEndElement();
                        break;
                }
            }
            if (alert == null)
                return;
            sessions[sessionId] = 0;
            w.WriteStartElement("Alert");
            w.WriteElementString("CmdID", (++cmdId).ToString());
            // The client's alert code is echoed back, but whatever that code and whatever Last
            // anchor the client sent, every contact is then sent as an Add; in SyncML a two-way
            // sync (200) sends only the changes since the last anchor, and a slow sync (201) sends
            // all.
            w.WriteElementString("Data", Text(alert, "s:Data"));
            w.WriteStartElement("Item");
            LocUri(w, "Target", Text(alert, "s:Item/s:Source/s:LocURI"));
            LocUri(w, "Source", Text(alert, "s:Item/s:Target/s:LocURI"));
            w.WriteStartElement("Meta");
            w.WriteStartElement("Anchor", MetInf);
            w.WriteElementString("Next", MetInf, anchor);
            w.WriteEndElement();
            w.WriteEndElement();
            w.WriteEndElement();
            w.WriteEndElement();
        }

        private bool SendContacts(XmlWriter w, XmlNode body, IList<Contact> contacts, int next, string sessionId, string msgId,
            string client, string server)
        {
            Status(w, msgId, "0", "SyncHdr", client, server, 200, null);
            XmlNode sync = body.SelectSingleNode("s:Sync", ns);
            string target = Text(sync, "s:Target/s:LocURI"), source = Text(sync, "s:Source/s:LocURI");
            // The client's Sync command gets one Status, but its Add, Replace or Delete items are
            // neither applied nor given their own Status, which SyncML returns for each command
            // unless NoResp is set.
            if (sync != null)
                Status(w, msgId, Text(sync, "s:CmdID"), "Sync", target, source, 200, null);
            // Messages are cut at three contacts whatever MaxMsgSize the client sent in its Meta,
            // while a SyncML server keeps each message within that size.
            int end = Math.Min(next + ContactsPerMessage, contacts.Count);
            w.WriteStartElement("Sync");
            w.WriteElementString("CmdID", (++cmdId).ToString());
            LocUri(w, "Target", source);
            LocUri(w, "Source", target);
            for (int i = next; i < end; i++)
            {
                w.WriteStartElement("Add");
                w.WriteElementString("CmdID", (++cmdId).ToString());
                w.WriteStartElement("Meta");
                w.WriteElementString("Type", MetInf, "text/x-vcard");
                w.WriteEndElement();
                w.WriteStartElement("Item");
                LocUri(w, "Source", (i + 1).ToString());
                w.WriteElementString("Data", contacts[i].VCard);
                w.WriteEndElement();
                w.WriteEndElement();
            }
            w.WriteEndElement();
            if (end < contacts.Count)
            {
                sessions[sessionId] = end;
                return false;
            }
            sessions.Remove(sessionId);
            return true;
        }

        private void Status(XmlWriter w, string msgRef, string cmdRef, string cmd, string targetRef, string sourceRef, int code, string nextAnchor)
        {
            w.WriteStartElement("Status");
            w.WriteElementString("CmdID", (++cmdId).ToString());
            w.WriteElementString("MsgRef", msgRef);
            w.WriteElementString("CmdRef", cmdRef);
            w.WriteElementString("Cmd", cmd);
            if (targetRef != null)
                w.WriteElementString("TargetRef", targetRef);
            if (sourceRef != null)
                w.WriteElementString("SourceRef", sourceRef);
            if (code == 401 || code == 407)
            {
                w.WriteStartElement("Chal");
                w.WriteStartElement("Meta");
                w.WriteElementString("Type", MetInf, "syncml:auth-basic");
                w.WriteElementString("Format", MetInf, "b64");
                w.WriteEndElement();
                w.WriteEndElement();
            }
            w.WriteElementString("Data", code.ToString());
            if (nextAnchor != null)
            {
                w.WriteStartElement("Item");
                w.WriteStartElement("Data");
                w.WriteStartElement("Anchor", MetInf);
                w.WriteElementString("Next", MetInf, nextAnchor);
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        private static void LocUri(XmlWriter w, string element, string uri)
        {
            w.WriteStartElement(element);
            w.WriteElementString("LocURI", uri);
            w.WriteEndElement();
        }

        private string Text(XmlNode node, string path)
        {
            XmlNode found = node == null ? null : node.SelectSingleNode(path, ns);
            return found == null ? null : found.InnerText;
        }
    }
}
