/*
 * Drives the new-source wizard through its pages without a message loop, as a user clicking Next
 * would. Settings live in memory but round-trip through a file in a folder of their own, errors
 * are collected instead of shown, and the culture is fixed to de-DE so the country table yields a
 * German replace rule. The tests check how the converter page is filled in: from the country, from
 * the last-used converters or from the edited connection. They also check what the final step
 * saves into the connection, UserSettings and GuiSettings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;
using Zalvelor.GuiComponents;
using Zalvelor.GuiComponents.CountryLocation;
using Zalvelor.GuiComponents.GuiForms;
using Zalvelor.GuiComponents.SyncHelpers;

namespace Zalvelor.Tests
{
    public class NewSourceWizardTests
    {
        /// <summary>
        /// Only user settings are persisted, through a file with a new GUID name so that no two
        /// instances share it; every other member returns null or does nothing.
        /// </summary>
        private sealed class MemorySettings : ISettingsHelper
        {
            private readonly UserSettingsManager<UserSettings> store =
                new UserSettingsManager<UserSettings>(Path.Combine(TempAppData.Folder, Guid.NewGuid().ToString("N")));
            public UserSettings UserSettings { get; set; }
            public GuiSettings GuiSettings { get; set; }
            public AppSettings ApplicationSettings { get { return null; } }
            public string SkypeChatUri { get { return null; } }
            public Uri AboutVodafone360AbsoluteUrl { get { return null; } }
            public Uri AboutMemoTooAbsoluteUrl { get { return null; } }
            public void LoadSettings() { }
            /// <summary>
            /// Replaces UserSettings with the object the manager returns after saving it.
            /// </summary>
            public void SaveAndLoadUserSettings() { UserSettings = store.SaveAndLoad(UserSettings); }
            public void SaveAndLoadGuiSettings() { }
            public void ReloadUserSettings() { UserSettings = store.Load(); }
            public Uri GetWhatsNewUri(string version) { return null; }
        }

        private sealed class Shell : IShellHelper
        {
            /// <summary>
            /// Each message passed to ShowErrorMessageBox, in order; the tests count them to see
            /// whether a step was refused.
            /// </summary>
            public readonly List<string> Errors = new List<string>();
            public void OpenUrl(string urlString) { }
            public void OpenUrl(Uri uri) { }
            public void OpenHelp() { }
            public void OpenSite() { }
            public void OpenInternationalConvertersUrl() { }
            public string SiteUrl { get { return null; } }
            public void OpenLog() { }
            public void ShowErrorMessageBox(string message) { Errors.Add(message); }
            /// <summary>
            /// Every yes/no question is answered No.
            /// </summary>
            public bool ShowQuestionYesNoMessageBox(string message) { return false; }
            public void ShowInfoMessageBox(string message) { }
        }

        private sealed class Culture : ICultureInfoLoader
        {
            /// <summary>
            /// Fixes the country to DE, which picks the one entry given to the converter loader.
            /// </summary>
            public string CurrentCulture { get { return "de-DE"; } }
        }

        private readonly MemorySettings settings = new MemorySettings { UserSettings = new UserSettings(), GuiSettings = new GuiSettings() };
        private readonly Shell shell = new Shell();

        private WizardController OpenWizard(SourceConnection edited)
        {
            // Only the Vodafone 360 and Plaxo specifics are known, matching the two credential
            // pages below.
            var specifics = new SourceSpecificsContainer(new BaseSourceSpecific[] { new SourceSpecificVodafone360(), new SourceSpecificPlaxo() });
            var factory = new SyncControllerFactory(false);
            // Pages in wizard order: the first page, the source type choice, the two credential
            // pages, then phone converters.
            var pages = new IBaseWizardPage[]
            {
                new FirstPage(), new SelectSourceType(settings, shell),
                new UserNamePasswordVodafone360(new BackgroundJobController(shell), factory, specifics),
                new UserNamePasswordPlaxo(new BackgroundJobController(shell), factory, specifics),
                new PhoneConverters(shell)
            };
            // The DE entry yields a replace rule from 0 to +49, as the first test expects on the
            // converter page.
            var loader = new CountryConverterLoader(new Culture(), new Dictionary<string, string> { { "DE", "R,0,+49" } });
            var controller = new WizardController(new NewSourceWizard(pages), settings, shell, loader, specifics);
            // EditedConnection is set before Init: null starts a new source at the first page, and
            // a connection opens at its own credential page.
            controller.EditedConnection = edited;
            controller.Init();
            return controller;
        }

        [Fact]
        public void NewPlaxoSource_TakesCountryConvertersAndSavesThePagesIntoTheConnection()
        {
            WizardController wizard = OpenWizard(null);
            Assert.IsAssignableFrom<IFirstPage>(wizard.CurrentPage);
            wizard.NextStep();
            ((RadioButton)((Control)wizard.CurrentPage).Controls["radioPlaxo"]).Checked = true;
            wizard.NextStep();
            var plaxo = Assert.IsAssignableFrom<IPlaxoConnectionProperties>(wizard.CurrentPage);
            Assert.Equal("Plaxo 1", plaxo.ConnectionName);
            // Next stays disabled until both user name and password are filled.
            Assert.False(plaxo.IsNextEnabled);
            plaxo.UserName = "anna";
            plaxo.Password = "secret";
            Assert.True(plaxo.IsNextEnabled);
            wizard.NextStep();
            var converters = Assert.IsAssignableFrom<IPhoneConverters>(wizard.CurrentPage);
            Assert.True(converters.IsReplaceConverterEnabled);
            Assert.Equal("0", converters.ReplaceFrom);
            Assert.Equal("+49", converters.ReplaceTo);
            Assert.False(converters.IsAppendConverterEnabled);
            converters.SkipFaxNumbers = true;
            // The last step saves: the connection is added and made the default, and its
            // converters are remembered in GuiSettings.
            wizard.NextStep();

            Assert.Empty(shell.Errors);
            Assert.True(wizard.SourceWasChanged);
            SourceConnection saved = Assert.Single(settings.UserSettings.SourceConnections);
            Assert.Equal(SourceType.Plaxo, saved.TryToParseSourceType());
            Assert.Equal("Plaxo 1", saved.Name);
            Assert.Equal("anna", saved.UserName);
            Assert.Equal("secret", saved.Password);
            Assert.Equal(new ReplaceConverterSetting("0", "+49"), saved.ReplaceConverterSetting);
            Assert.Null(saved.AppendConverterSetting);
            Assert.True(saved.SkipFaxNumbers);
            Assert.Equal("Plaxo 1", settings.UserSettings.DefaultConnectionName);
            Assert.Equal(saved.ReplaceConverterSetting, settings.GuiSettings.ReplaceConverterSetting);
        }

        [Fact]
        public void NewSource_LastSavedConvertersWinOverTheCountry()
        {
            // An append rule saved from an earlier run takes the place of the country's replace
            // rule.
            settings.GuiSettings.AppendConverterSetting = new AppendConverterSetting("+44");

            var converters = OpenWizard(null).FindActivePage<IPhoneConverters>();

            Assert.False(converters.IsReplaceConverterEnabled);
            Assert.True(converters.IsAppendConverterEnabled);
            Assert.Equal("+44", converters.AppendPrefix);
        }

        [Fact]
        public void EditSource_ShowsTheConnectionsValuesAndSavesTheChanges()
        {
            // SaveAndLoadUserSettings passes the connection through the file, so the wizard edits
            // the connection as reloaded.
            settings.UserSettings.SourceConnections.Add(new SourceConnection { SourceType = SourceType.Plaxo, Name = "Work", UserName = "anna",
                Password = "old", AppendConverterSetting = new AppendConverterSetting("+44"), SkipFaxNumbers = true });
            settings.SaveAndLoadUserSettings();
            // A last-used replace rule is set to show that it does not override the edited
            // connection's own append rule.
            settings.GuiSettings.ReplaceConverterSetting = new ReplaceConverterSetting("00", "+");

            WizardController wizard = OpenWizard(settings.UserSettings.SourceConnections[0]);
            var plaxo = Assert.IsAssignableFrom<IPlaxoConnectionProperties>(wizard.CurrentPage);
            Assert.Equal("Edit Plaxo source", plaxo.Title);
            Assert.Equal("Work", plaxo.ConnectionName);
            Assert.Equal("anna", plaxo.UserName);
            plaxo.Password = string.Empty;
            // With an empty password, these two steps lead to exactly one refusal, and
            // ShowPrevious goes back to the credential page.
            wizard.NextStep();
            wizard.NextStep();
            Assert.Single(shell.Errors);
            wizard.ShowPrevious();
            plaxo.Password = "new";
            wizard.NextStep();
            var converters = Assert.IsAssignableFrom<IPhoneConverters>(wizard.CurrentPage);
            Assert.False(converters.IsReplaceConverterEnabled);
            Assert.True(converters.IsAppendConverterEnabled);
            Assert.Equal("+44", converters.AppendPrefix);
            Assert.True(converters.SkipFaxNumbers);
            // Turning the append rule off saves the connection without it and also clears the
            // remembered append rule in GuiSettings.
            converters.IsAppendConverterEnabled = false;
            wizard.NextStep();

            Assert.Single(shell.Errors);
            SourceConnection connection = Assert.Single(settings.UserSettings.SourceConnections);
            Assert.Equal("new", connection.Password);
            Assert.Null(connection.AppendConverterSetting);
            Assert.Null(settings.GuiSettings.AppendConverterSetting);
        }
    }
}
