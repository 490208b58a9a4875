using System;
using System.Drawing;
using System.Xml.Serialization;

namespace Zalvelor.GuiComponents
{
    /// <summary>
    /// Gui user's settings. Contains additional settings besides <see cref="CommonUserSettings"/>.
    /// </summary>
    [Serializable]
    [XmlRoot("GuiUserSettings")]
    [UserSettings("GuiUserSettings.xml")]
    public class GuiSettings : IUserSettings
    {
        /// <summary>
        /// Default converter for Zyb.
        /// </summary>
        [XmlElement(ElementName = "ReplaceConverter")]
        public ReplaceConverterSetting ReplaceConverterSetting;

        /// <summary>
        /// Default converter for Zyb.
        /// </summary>
        [XmlElement(ElementName = "AppendConverter")]
        public AppendConverterSetting AppendConverterSetting;

        /// <summary>
        /// Last synced.
        /// </summary>
        [XmlElement(ElementName = "LastSyncedVersion")]
        public string LastSyncedVersion;

        /// <summary>
        /// Version for which the what's new information was shown.
        /// </summary>
        [XmlElement(ElementName = "WhatsNewVersion")]
        public string WhatsNewVersion;

        /// <summary>
        /// Main form position.
        /// </summary>
        [XmlElement("MainFormPosition")]
        public Point MainFormPosition = Point.Empty;

        /// <summary>
        /// Main form size.
        /// </summary>
        [XmlElement("MainFormSize")]
        public Size MainFormSize = Size.Empty;
    }
}
