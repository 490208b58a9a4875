/*
 * Wizard page for the Gmail source that holds OAuth2 settings and builds sync settings from its
 * input.
 */
using Zalvelor.Controller;

namespace Zalvelor.GuiComponents.GuiForms
{
    public interface IGmailConnectionProperties : IUserNamePassword, IBaseWizardPage
    {
        OAuth2Settings OAuthSyncSettings { get; set; }
        SyncSettings CreateSyncSettings();
    }
}
