/*
 * Controller for the schedule dialog: saving, reacting to schedule changes, and checking whether
 * the dialog can be submitted.
 */
namespace Zalvelor.GuiComponents.GuiForms
{
    public interface IScheduleFormsController : IControllerBase<IViewScheduleForm>
    {
        void Save();
        void ScheduledImportWasChanged();
        void CheckIfDialogCanBeSubmitted();
    }
}
