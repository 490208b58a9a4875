/*
 * Drives the new source wizard: page navigation, help, showing the dialog for a connection, and
 * finding the active page of a given type.
 */
namespace Zalvelor.GuiComponents.GuiForms
{
    public interface IWizardController : IControllerBase<INewSourceWizardView>
    {
        void ShowPrevious();
        void NextStep();
        void OpenWizardHelp();
        bool ShowDialog(SourceConnection connection);
        T FindActivePage<T>();
        void WizardShouldRefreshControls();
        void WizardShouldActivateWindow();
    }
}
