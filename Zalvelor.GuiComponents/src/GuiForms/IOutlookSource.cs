/*
 * Editable wizard page that holds the chosen source folder and a phone extension removal option.
 */
namespace Zalvelor.GuiComponents.GuiForms
{
    public interface IOutlookSource : IBaseWizardPage, IEditableControl
    {
        string OutlookFolder { get; set; }
        bool RemovePhoneNumberExtension { get; set; }
    }
}
