namespace Zalvelor.GuiComponents.GuiForms
{
    /// <summary>
    /// Page with the connection name, user name and password of a Plaxo source.
    /// </summary>
    public interface IPlaxoConnectionProperties : IUserNamePassword, IBaseWizardPage
    {
    }
}
