// Stand-in for Outlook's Application coclass: opens the folders and contacts of an XML data file.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    [ComImport, Guid("00063001-0000-0000-C000-000000000046"), CoClass(typeof(ApplicationClass))]
    public interface Application
    {
        NameSpace Session { get; }
    }

    /// <summary>
    /// The data file is $OUTLOOK_STANDIN_DATA, else ~/.config/Outlook/OutlookData.xml (the
    /// application-data folder), else the sample OutlookData.xml beside this assembly.
    /// </summary>
    public class ApplicationClass : Application
    {
        public ApplicationClass()
        {
            var path = Environment.GetEnvironmentVariable("OUTLOOK_STANDIN_DATA");
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Outlook", "OutlookData.xml");
            }
            if (!File.Exists(path))
            {
                path = Path.Combine(Path.GetDirectoryName(typeof(ApplicationClass).Assembly.Location), "OutlookData.xml");
            }
            Session = new NameSpace(XDocument.Load(path).Root);
        }

        public NameSpace Session { get; private set; }
    }
}
