/*
 * Schedule dialog view: connections are added as check box items, and the controller reads the
 * checked ones back through SelectedItems while it toggles the interval, list, label and submit
 * controls.
 */
using System.Collections.Generic;

namespace Zalvelor.GuiComponents.GuiForms
{
    public interface IViewScheduleForm : IViewBasedGeneric<IScheduleFormsController>
    {
        void AddCheckBoxItem(ConnectionWrapper wrapper, bool isChecked);
        bool ImportChecked { get; set; }
        bool ScheduledLabelEnabled { get; set; }
        bool NumericIntervalEnabled { get; set; }
        string NumericIntervalText { get; set; }
        bool ListEnabled { get; set; }
        IList<ConnectionWrapper> SelectedItems { get; }
        bool SubmitEnabled { get; set; }
        bool AutoStartChecked { get; set; }
    }
}
