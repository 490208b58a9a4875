/*
 * Contact record for XML serialization that holds a display name and arrays of IM and phone
 * entries. FindImsByType returns the value of the first IM of a given type, for example SkypeType.
 */
using System;
using System.Xml.Serialization;

namespace Zalvelor.Enablers.Plaxo
{
    [Serializable]
    public class PortableContact
    {
        private string displayName;

        /// <summary>
        /// Type string used with FindImsByType to pull a Skype name out of Ims.
        /// </summary>
        public const string SkypeType = "skype";

        private MultyEntry[] ims;
        
        private MultyEntry[] phoneNumbers;

        public PortableContact()
        {
        }

        public PortableContact(string displayName)
        {
            this.displayName = displayName;
        }

        [XmlElement("displayName")]
        public string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                displayName = value;
            }
        }

        /// <summary>
        /// XmlElement on an array writes each item as its own ims element, with no wrapping element
        /// around them.
        /// </summary>
        [XmlElement("ims")]
        public MultyEntry[] Ims
        {
            get { return ims; }
            set { ims = value; }
        }

        [XmlElement("phoneNumbers")]
        public MultyEntry[] PhoneNumbers
        {
            get { return phoneNumbers; }
            set { phoneNumbers = value; }
        }

        /// <summary>
        /// Finds the first IM with specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>Value of first found IM with specified type or NULL if type wasn't found or Ims is null.</returns>
        public string FindImsByType(string type)
        {
            if (ims == null)
            {
                return null;
            }

            foreach (var im in ims)
            {
               // The comparison ignores case, so an entry typed "Skype" matches SkypeType. The
               // type argument must not be null because Equals is called on it. A null im.Type
               // simply fails to match, and a null item in the array would throw.
               if (type.Equals(im.Type, StringComparison.InvariantCultureIgnoreCase))
               {
                   return im.Value;
               }
            }

            return null;
        }
    }
}
