/*
 * Editable wizard page that collects a user name and a password.
 */
namespace Zalvelor.GuiComponents.GuiForms
{
    public interface IUserNamePassword : IBaseWizardPage, IEditableControl
    {
        string UserName { get; set; }
        string Password { get; set; }
    }
}
