/*
 * Holds the application's configuration. It loads the exe config section, then creates one
 * UserSettingsManager for user settings and one for GUI settings, both rooted in the section's
 * UserSettingsDirectory, and keeps the loaded objects in memory. Callers change those objects and
 * persist them with the SaveAndLoad methods, which replace each cached object with the one the
 * manager returns. Absolute links are built by placing a relative path onto SiteUri.
 */
using System;
using System.IO;
using Zalvelor.Globals;

namespace Zalvelor.GuiComponents.Helpers {
    public class SettingsHelper : ISettingsHelper {
        private AppSettings applicationSettings;

        private UserSettings userSettings;
        private GuiSettings guiSettings;

        private UserSettingsManager<UserSettings> userSettingsManager;
        private UserSettingsManager<GuiSettings> guiSettingsManager;

        #region Public properties
        public string ConfigDir { get; set; }

        public string SkypeChatUri { get; set; }

        #endregion Public properties

        #region Public methods
        /// <summary>
        /// Must run before ReloadUserSettings or either SaveAndLoad method, since the managers are
        /// created only here; it also needs the ZalvelorSettings section to be present.
        /// </summary>
        public void LoadSettings() {
            LoadApplicationSettingsFromConfigFile();

            userSettingsManager = new UserSettingsManager<UserSettings>(applicationSettings.UserSettingsDirectory);
            guiSettingsManager = new UserSettingsManager<GuiSettings>(applicationSettings.UserSettingsDirectory);

            userSettings = userSettingsManager.Load();
            guiSettings = guiSettingsManager.Load();
        }

        public void LoadApplicationSettingsFromConfigFile() {
            applicationSettings = AppSettings.Load();
        }

        public void ReloadUserSettings() {
            userSettings = userSettingsManager.Load();
        }

        /// <summary>
        /// Saves the usersettings and loads them in to reflect directory changes.
        /// </summary>
        public void SaveAndLoadUserSettings() {
            // The field is replaced by whatever SaveAndLoad returns, so the UserSettings property
            // yields that object afterwards.
            userSettings = userSettingsManager.SaveAndLoad(userSettings);
        }

        public void SaveAndLoadGuiSettings() {
            guiSettings = guiSettingsManager.SaveAndLoad(guiSettings);
        }

        public AppSettings ApplicationSettings {
            get {
                return applicationSettings;
            }
        }
        #endregion Public methods


        #region Public properties
        public UserSettings UserSettings {
            get {
                return userSettings;
            }

            set {
                userSettings = value;
            }
        }

        public GuiSettings GuiSettings {
            get {
                return guiSettings;
            }

            set {
                guiSettings = value;
            }
        }

        public string WhatsNewUriPrefix { get; set; }

        public string SiteUri { get; set; }

        public Uri AboutVodafone360AbsoluteUrl {
            get {
                return AbsoluteUriBuiler(AboutVodafone360RelativeUrl, null);
            }
        }

        public Uri AboutMemoTooAbsoluteUrl {
            get {
                return AbsoluteUriBuiler(AboutMemoTooRelativeUrl, null);
            }
        }

        #endregion Public properties

        public string AboutMemoTooRelativeUrl { get; set; }

        public string AboutVodafone360RelativeUrl { get; set; }

        /// <summary>
        /// Dots in the version become underscores after the prefix: with prefix whatsnew/ and
        /// version 4.2.1 the path is whatsnew/4_2_1. A null version throws.
        /// </summary>
        public Uri GetWhatsNewUri(string version) {
            var postfix = WhatsNewUriPrefix + version.Replace('.', '_');
            return AbsoluteUriBuiler(postfix, null);
        }

        #region Private methods
        private Uri AbsoluteUriBuiler(string postfix, string fragment) {
            // Setting Path replaces any path already in SiteUri rather than appending to it, and
            // SiteUri must be set, because the UriBuilder constructor rejects null.
            var uriBuilder = new UriBuilder(SiteUri) {Path = postfix};
            if (!String.IsNullOrEmpty(fragment)) {
                uriBuilder.Fragment = fragment;
            }
            return uriBuilder.Uri;
        }
        #endregion Private methods

    }
}
