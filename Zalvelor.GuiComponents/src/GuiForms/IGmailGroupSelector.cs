/*
 * Wizard page that lets the user restrict sync to one selected group.
 */
namespace Zalvelor.GuiComponents.GuiForms
{
    public interface IGmailGroupSelector : IBaseWizardPage
    {
        bool ApplySelectedGroups { get; set; }
        string SelectedGroup { get; set; }
    }
}
