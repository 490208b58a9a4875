using Zalvelor.Controller;
using Zalvelor.GuiComponents.GuiForms;

namespace Zalvelor.GuiComponents.SyncHelpers
{
    /// <summary>
    /// SyncML sources: the server URL and contacts database come from the app.config template
    /// named like the source type.
    /// </summary>
    public abstract class BaseSyncMLSourceSpecific : BaseSourceSpecific
    {
        protected BaseSyncMLSourceSpecific(SourceType sourceType)
            : base(sourceType, SyncType.Syncml)
        {
        }

        private Template Template
        {
            // The key is the enum member name, e.g. SourceType.Vodafone360 looks up "Vodafone360".
            // Renaming the member changes the key looked up in app.config.
            get { return SettingsHelper.ApplicationSettings.Templates[SourceType.ToString()]; }
        }

        protected override SyncSettings SourceSpecificSettingsInitialization(SourceConnection connection)
        {
            return connection.ToSyncmlTransportSetting();
        }

        public override SyncSettings InitSettingsFromUserNamePassword(string userName, string password)
        {
            return Template.GetSyncmlSource(userName, password);
        }

        public override void FillConnectionPropertiesFromWizardPages(SourceConnection connection, IWizardController wizardController)
        {
            // The base fills name, user name and password first. URL and contacts database always
            // come from the template, never from a page.
            base.FillConnectionPropertiesFromWizardPages(connection, wizardController);
            Template template = Template;
            connection.Url = template.Url;
            connection.TargetContactsDb = template.TargetContactDB;
        }
    }
}
