/*
 * Parses a device information XML string and keeps the manufacturer (Man) and model (Mod) texts
 * from the root DevInf element in the syncml:devinf namespace. Any exception during loading or
 * lookup is caught and logged, so bad input does not make construction throw and both values stay
 * empty.
 */
using System;
using System.Reflection;
using System.Xml;
using log4net;
using Xml = System.Xml;

namespace Zalvelor.SyncmlTransport
{
    public class DeviceInformation
    {
        public string Man
        {
            get { return man; }
        }

        public string Mod
        {
            get { return mod; }
        }

        private static readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly string man = string.Empty;
        private readonly string mod = string.Empty;

        public DeviceInformation(string xmlData)
        {
            try
            {
                log.DebugFormat("Reading device information string:\n{0}", xmlData);
                var data = new XmlDocument();
                data.LoadXml(xmlData);

                var ns = new XmlNamespaceManager(data.NameTable);
                ns.AddNamespace("ns", "syncml:devinf");

                var root = data.DocumentElement;

                // The absolute paths require the root element to be DevInf; a different root or a
                // missing child leaves the value empty.
                var node = root.SelectSingleNode("/ns:DevInf/ns:Man", ns);
                if (null != node)
                    man = node.InnerText;

                node = root.SelectSingleNode("/ns:DevInf/ns:Mod", ns);
                if (null != node)
                    mod = node.InnerText;
            }
            catch (Exception ex)
            {
                log.InfoFormat("Error during device informationparcing:\n{0}\nParsed string:\n{1}", ex, xmlData);
            }
        }
    }
}
