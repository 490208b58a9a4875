namespace Zalvelor.GuiComponents.GuiForms
{
    /// <summary>
    /// Page with the connection name, user name and password of a Yahoo source.
    /// </summary>
    public interface IYahooConnectionProperties : IUserNamePassword, IBaseWizardPage
    {
    }
}
