/*
 * Describes a wizard page: which image and navigation buttons it enables, its title, calls that
 * ask the owning wizard to refresh or activate, and InitWizardController, which hands the page its
 * wizard.
 */
namespace Zalvelor.GuiComponents.GuiForms
{
    public interface IBaseWizardPage : IBaseControl
    {
        bool IsImageVisible { get; }
        bool IsNextEnabled { get; }
        bool IsBackEnabled { get; }
        bool IsQuitEnabled { get; }
        string Title { get; }
        void TriggerWizardShouldRefreshControls();
        void TriggerWizardShouldActivateWindow();
        void InitWizardController(IWizardController wizardControllerInstance);
    }
}
