namespace Zalvelor.GuiComponents.GuiForms
{
    /// <summary>
    /// Page with the connection name, user name and password of a Vodafone 360 source.
    /// </summary>
    public interface IVodafoneConnectionProperties : IUserNamePassword, IBaseWizardPage
    {
    }
}
