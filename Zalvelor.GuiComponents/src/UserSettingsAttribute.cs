using System;

namespace Zalvelor.GuiComponents {
    
    /// <summary>
    /// Marks a GUI element that supports loading and saving of user settings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class UserSettingsAttribute : Attribute {
        /// <summary>
        /// Several of these attributes may be placed on one class, one per settings file.
        /// </summary>
        private readonly string settingsFileName;

        /// <summary>
        /// Marks a GUI element that supports loading and saving of user settings.
        /// </summary>
        public UserSettingsAttribute(string settingsFileName) {
            this.settingsFileName = settingsFileName;
        }
        
        /// <summary>
        /// Settings file name.
        /// </summary>
        public string SettingsFileName {
            get {
                return settingsFileName;
            }
        }
    }
}
