/*
 * Wizard page that reports which source type the user picked.
 */
namespace Zalvelor.GuiComponents.GuiForms
{
    public interface ISelectSourceType : IBaseWizardPage
    {
        SourceType GetSourceType();
    }
}
