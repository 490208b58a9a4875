namespace Zalvelor.GuiComponents.GuiForms
{
    /// <summary>
    /// Page with the connection name, user name and password of a MemoToo source.
    /// </summary>
    public interface IMemoTooConnectionProperties : IUserNamePassword, IBaseWizardPage
    {
    }
}
