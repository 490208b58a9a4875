/*
 * Defines the actions the main window forwards to its controller: menu and link commands,
 * connection create, edit and delete, import start and cancel, tray icon clicks, resizing, and
 * settings changes. CanClose receives the Windows Forms close reason and returns whether the
 * window may close.
 */
using System.Windows.Forms;

namespace Zalvelor.GuiComponents.GuiForms
{
    public interface IMainFormController : IControllerBase<IViewMainForm>
    {
        void ShowHelp();
        void ShowLog();
        /// <summary>
        /// Switch application to (verbose logging is enabled) or off (verbose logging is disabled).
        /// </summary>
        void VerboseLogging(bool isEnabled);
        void CancelImport();
        void CreateOrEditConnection(string connectionName);
        void DeleteConnection(string connectionName);
        void OpenHowToBuy();
        void OpenChatWithSupport();
        void OpenWhatsNew();
        bool CanClose(CloseReason closeReason);
        void OpenScheduleDialog();
        void StartImport(string text);
        void OpenAboutWindow();
        void OpenSite();
        void FormClosed();
        void OpenUrl(string url);
        void OpenLicenseKeyWindow();
        void ResizeEvent();
        void NotifyIconMouseDoubleClicked(MouseButtons buttons);
        void NotifyIconMouseClicked(MouseButtons buttons);
        void HideOrRestoreInTray();
        void ExplicitExit();
        void WindowTheFirstTimeShown();
        void SettingChangedMakeImportOnly(bool makeImportOnly);
    }
}
