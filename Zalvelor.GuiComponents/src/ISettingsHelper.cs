/*
 * Gives access to user, GUI and application settings, with methods to load, save and reload them,
 * plus URIs for support chat, the about pages and the what's new page of a given version.
 * Application settings have only a getter.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Zalvelor.GuiComponents
{
    public interface ISettingsHelper
    {
        void LoadSettings();
        UserSettings UserSettings { get; set; }
        GuiSettings GuiSettings { get; set; }
        AppSettings ApplicationSettings { get; }
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        string SkypeChatUri { get; }

        Uri AboutVodafone360AbsoluteUrl { get; }
        Uri AboutMemoTooAbsoluteUrl { get; }

        void SaveAndLoadUserSettings();
        void SaveAndLoadGuiSettings();
        void ReloadUserSettings();

        Uri GetWhatsNewUri(string version);
    }
}
