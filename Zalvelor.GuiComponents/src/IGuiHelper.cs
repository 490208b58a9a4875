/*
 * Top-level GUI entry points: initialization, opening the first window, the wizard and dialogs,
 * toggling debug logging, and product, version, license and first-start information.
 */
namespace Zalvelor.GuiComponents
{
    public interface IGuiHelper
    {
        void Init();
        string Version { get; set; }
        string ProductName { get; }
        void OpenFirstWindow();
        void SetLogDebugLevel(bool isEnabled);
        bool OpenSourceWizard(string connectionName);
        void OpenScheduleWindow();
        void OpenLicenseKeyWindow();
        string LicenseName { get; set; }
        bool IsFirstStart { get; }
        void OpenAboutWindow();
        void OptionalShowWhatsNew();
    }
}
