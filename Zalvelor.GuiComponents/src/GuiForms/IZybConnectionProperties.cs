namespace Zalvelor.GuiComponents.GuiForms
{
    /// <summary>
    /// Page with the connection name, user name and password of a Zyb source.
    /// </summary>
    public interface IZybConnectionProperties : IUserNamePassword, IBaseWizardPage
    {
    }
}
