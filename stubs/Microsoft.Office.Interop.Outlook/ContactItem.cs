// Stand-in for Outlook's ContactItem: each property is the same-named attribute of a <contact> element.
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    public class ContactItem
    {
        private readonly XElement element;

        public ContactItem(XElement element)
        {
            this.element = element;
        }

        /// <summary>
        /// These properties are read-only here, unlike Outlook's ContactItem, whose contact fields
        /// can also be set.
        /// </summary>
        public string FullName => Get();
        public string CompanyName => Get();
        public string FileAs => Get();
        public string AssistantTelephoneNumber => Get();
        public string BusinessTelephoneNumber => Get();
        public string Business2TelephoneNumber => Get();
        public string BusinessFaxNumber => Get();
        public string CallbackTelephoneNumber => Get();
        public string CarTelephoneNumber => Get();
        public string CompanyMainTelephoneNumber => Get();
        public string HomeTelephoneNumber => Get();
        public string Home2TelephoneNumber => Get();
        public string HomeFaxNumber => Get();
        public string ISDNNumber => Get();
        public string MobileTelephoneNumber => Get();
        public string OtherTelephoneNumber => Get();
        public string OtherFaxNumber => Get();
        public string PagerNumber => Get();
        public string PrimaryTelephoneNumber => Get();
        public string RadioTelephoneNumber => Get();
        public string TelexNumber => Get();
        public string TTYTDDTelephoneNumber => Get();

        /// <summary>
        /// Outlook gives an empty string for a field that is not filled in.
        /// </summary>
        private string Get([CallerMemberName] string name = null)
        {
            return (string)element.Attribute(name) ?? string.Empty;
        }
    }
}
