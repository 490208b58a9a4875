/*
 * Describes a credential input control that holds a connection name, user name and password, can
 * hide the inputs, and signals property changes.
 */
namespace Zalvelor.GuiComponents.GuiForms.CommonWizardPages
{
    public interface IUserNamePasswordControl
    {
        string ConnectionName { get; set; }
        string UserName { get; set; }
        string UserNameCaption { get; set; }
        string Password { get; set; }
        void HideUsernameAndPasswordInput();
        event ActionEventHandler PropertiesChanged;
    }
}
