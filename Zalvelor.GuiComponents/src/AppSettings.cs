/*
 * Maps a custom configuration section onto six required string attributes and an optional
 * collection of template elements, and opens it from the executable's configuration file. Each
 * property reads and writes the base indexer under the same key that its ConfigurationProperty
 * attribute declares, so the two strings must stay identical. SettingsHelper calls Load and then
 * reads UserSettingsDirectory to place its per-user settings files, so that attribute decides
 * where user and GUI settings are stored.
 */
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using log4net;

namespace Zalvelor.GuiComponents {
    /// <summary>
    /// Config section read under the name ZalvelorSettings; every string property is required, so a
    /// missing attribute makes loading the section fail.
    /// </summary>
    public class AppSettings : ConfigurationSection {

        #region GeneralUrl

        /// <summary>
        /// The getter and setter must use the attribute's exact name, since the base indexer
        /// resolves a property by that string.
        /// </summary>
        [ConfigurationProperty("GeneralUrl", IsRequired = true)]
        public string GeneralUrl {
            get {
                return (string)this["GeneralUrl"];
            }
            set {
                this["GeneralUrl"] = value;
            }
        }

        #endregion

        #region UserSettingsDirectory

        /// <summary>
        /// SettingsHelper passes this value to both of its UserSettingsManager instances, so user
        /// and GUI settings share one directory.
        /// </summary>
        [ConfigurationProperty("UserSettingsDirectory", IsRequired = true)]
        public string UserSettingsDirectory {
            get {
                return (string)this["UserSettingsDirectory"];
            }
            set {
                this["UserSettingsDirectory"] = value;
            }
        }

        #endregion

        #region International convertors Url Property
        [ConfigurationProperty("InternationalConvertersUrl", IsRequired = true)]
        public string InternationalConvertersUrl {
            get {
                return (string)this["InternationalConvertersUrl"];
            }
            set {
                this["InternationalConvertersUrl"] = value;
            }
        }
        #endregion

        #region How to buy Url Property
        /// <summary>
        /// The attribute is read as HowToByUrl exactly, so configuration files must spell it that
        /// way.
        /// </summary>
        [ConfigurationProperty("HowToByUrl", IsRequired = true)]
        public string HowToByUrl {
            get {
                return (string)this["HowToByUrl"];
            }
            set {
                this["HowToByUrl"] = value;
            }
        }
        #endregion

        #region Help url property
        [ConfigurationProperty("WizardHelpUrl", IsRequired = true)]
        public string WizardHelpUrl {
            get {
                return (string)this["WizardHelpUrl"];
            }
            set {
                this["WizardHelpUrl"] = value;
            }
        }
        #endregion

        #region Since order issues url
        [ConfigurationProperty("GeneralSupportUrl", IsRequired = true)]
        public string GeneralSupportUrl {
            get {
                return (string)this["GeneralSupportUrl"];
            }
            set {
                this["GeneralSupportUrl"] = value;
            }
        }
        #endregion

        #region Templates

        /// <summary>
        /// Unlike the string attributes this element is not required; the cast relies on the
        /// declared TemplatesCollection type, whose child elements are named template.
        /// </summary>
        [ConfigurationProperty("templates")]
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public TemplatesCollection Templates
        {
            get
            {
                return (TemplatesCollection)this["templates"];
            }
            set
            {
                this["templates"] = value;
            }
        }

        #endregion

        /// <summary>
        /// Reads the exe's own config file, not per-user files; returns null when the
        /// ZalvelorSettings section is absent.
        /// </summary>
        public static AppSettings Load()
        {
            // ConfigurationUserLevel.None opens only the application-level file, and the direct
            // cast throws if the section name is registered for some other type.
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            return (AppSettings)config.GetSection("ZalvelorSettings");
        }
    }
}
