using System;
using System.Xml.Serialization;
using Zalvelor.Globals;

namespace Zalvelor.GuiComponents
{
    /// <summary>
    /// Encapculates the settings for home and work converter.
    /// </summary>
    [Serializable]
    public class AppendConverterSetting : IConverterSetting
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AppendConverterSetting"/> class.
        /// </summary>
        public AppendConverterSetting()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppendConverterSetting"/> class.
        /// </summary>
        /// <param name="prefix">The prefix.</param>
        public AppendConverterSetting(string prefix)
        {
            Prefix = prefix;
        }

        /// <summary>
        /// Prefix for app and appex home and work converters.
        /// </summary>
        [XmlElement(ElementName = "Prefix")]
        public string Prefix;

        /// <summary>
        /// Provides a string value for the object.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        public override string ToString()
        {
            return string.Format(Constants.LogFormatProvider,
                  "AppendConverterSetting: Prefix = [{0}]",
                  Prefix);
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }
            var converterSetting = obj as AppendConverterSetting;
            if (converterSetting == null)
            {
                return false;
            }
            // The static object.Equals is used so that two null prefixes count as equal.
            if (!Equals(Prefix, converterSetting.Prefix))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Multiplying by 29 keeps the value in step with Equals: a null Prefix gives 0, and
            // equal prefixes give equal hashes.
            return 29 * (Prefix != null ? Prefix.GetHashCode() : 0);
        }
    }
}
