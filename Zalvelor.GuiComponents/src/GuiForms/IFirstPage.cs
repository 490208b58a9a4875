namespace Zalvelor.GuiComponents.GuiForms
{
    /// <summary>
    /// The wizard's welcome page, shown first when a new source is created.
    /// </summary>
    public interface IFirstPage : IBaseWizardPage
    {
    }
}
