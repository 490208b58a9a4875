/*
 * View side of a background job: status text with a success flag, progress bar updates up to its
 * maximum, log link visibility, and a back-reference to its controller.
 */
namespace Zalvelor.GuiComponents.GuiForms.CommonWizardPages.CommonControls
{
    public interface IBackgroundJobView
    {
        void UpdateStatusText(string status, bool isSuccess);
        void IncrementProgressBar(int incrementValue);
        int ProgressBarValue { get; set; }
        int ProgressBarMaximum { get; }
        bool ViewLogVisible { get; set; }
        IBackgroundJobController Controller { get; set; }
    }
}
