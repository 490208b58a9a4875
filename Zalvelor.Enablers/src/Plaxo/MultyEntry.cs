/*
 * One typed value for XML serialization. gsType and type are written as attributes, and Value
 * becomes the element's text content.
 */
using System.Xml.Serialization;

namespace Zalvelor.Enablers.Plaxo
{
    public class MultyEntry
    {
        private string gstype;

        private string type;

        private string value;

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create instances while
        /// reading.
        /// </summary>
        public MultyEntry()
        {
        }

        [XmlAttribute("gsType")]
        public string GsType
        {
            get
            {
                return gstype;
            }

            set
            {
                gstype = value;
            }
        }

        [XmlAttribute("type")]
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        [XmlText]
        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
