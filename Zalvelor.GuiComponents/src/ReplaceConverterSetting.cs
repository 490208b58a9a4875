/*
 * Holds one phone number rule, a leading-number text and its replacement, serialized to XML under
 * fixed element names. Equality compares both strings with the null-aware Object.Equals, and the
 * hash combines both string hashes, so equal settings hash alike.
 */
using System;
using System.Xml.Serialization;
using log4net;
using Zalvelor.Globals;

namespace Zalvelor.GuiComponents
{
    [Serializable]
    public class ReplaceConverterSetting : IConverterSetting
    {
        [XmlElement(ElementName = "LeadingNumbersToReplace")]
        public string LeadingNumbersToReplace;

        [XmlElement(ElementName = "ReplaceTo")]
        public string ReplaceTo;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create instances while reading.
        /// </summary>
        public ReplaceConverterSetting()
        {
        }

        public ReplaceConverterSetting(string leadingNumbersToReplace, string replaceTo)
        {
            this.LeadingNumbersToReplace = leadingNumbersToReplace;
            this.ReplaceTo = replaceTo;
        }

        public override string ToString()
        {
            return string.Format(Constants.LogFormatProvider, "ReplaceConverterSetting: LeadingNumbersToReplace = [{0}], ReplaceTo = [{1}]", LeadingNumbersToReplace, ReplaceTo);
        }

        public override bool Equals(object obj)
        {
            // A shortcut for the same instance; == is not overloaded here, so this compares
            // references.
            if (this == obj)
            {
                return true;
            }

            ReplaceConverterSetting other = obj as ReplaceConverterSetting;
            if (other == null)
            {
                return false;
            }

            if (!Object.Equals(this.LeadingNumbersToReplace, other.LeadingNumbersToReplace)) return false;
            if (!Object.Equals(this.ReplaceTo, other.ReplaceTo)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            int hash = LeadingNumbersToReplace != null ? LeadingNumbersToReplace.GetHashCode() : 0;
            // Example: with both fields null the hash is 29*0+0 = 0; the multiplier usually makes
            // swapped values hash differently.
            hash = 29 * hash + (ReplaceTo != null ? ReplaceTo.GetHashCode() : 0);
            return hash;
        }
    }
}
