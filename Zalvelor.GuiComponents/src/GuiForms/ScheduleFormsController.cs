/*
 * Drives the scheduled-import dialog. It copies the user settings into the view and keeps the
 * dependent controls and the submit button in step with the import checkbox. On save it writes the
 * view's values back into the shared UserSettings, persists them and updates auto-start. The view
 * calls back into this controller, which the constructor wires up by setting view.Controller. Init
 * must run before the dialog is used, so that the controls are filled before their enabled state
 * is derived from them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using Zalvelor.GuiComponents.Drm;
using Zalvelor.Globals;

namespace Zalvelor.GuiComponents.GuiForms
{    
    public class ScheduleFormsController : IScheduleFormsController, IControllerBase<IViewScheduleForm>
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly ISettingsHelper settingHelper;
        private readonly IViewScheduleForm view;
        private readonly IShellHelper shellHelper;
        private readonly IAutoStart autoStart;
        /// <summary>
        /// Two hours; shown in place of a stored ImportPeriod of zero.
        /// </summary>
        private TimeSpan defaultInterval = new TimeSpan(0, 120, 0);

        public ScheduleFormsController(ISettingsHelper settingHelper, IViewScheduleForm view, IShellHelper shellHelper, IAutoStart autoStart)
        {
            this.settingHelper = settingHelper;
            this.view = view;
            // Registers itself on the view so the form's events reach this controller.
            this.view.Controller = this;
            this.shellHelper = shellHelper;
            this.autoStart = autoStart;
        }

        public TimeSpan DefaultInterval
        {
            get { return defaultInterval; }
            set { defaultInterval = value; }
        }

        public IViewScheduleForm View
        {
            get { return view; }
        }        

        #region IScheduleController Members

        public void Init()
        {
            FillEditBoxes();
            // Runs after filling so the enabled state follows the stored ImportChecked value; it
            // also sets SubmitEnabled.
            ScheduledImportWasChanged();
        }

        private TimeSpan GetValueOrDefault(TimeSpan interval)
        {
            // A zero period shows the default instead: with the 120-minute default the interval
            // box reads "120".
            if (interval == TimeSpan.Zero)
            {
                return defaultInterval;
            }
            return interval;
        }

        private void FillEditBoxes()
        {
            UserSettings settings = settingHelper.UserSettings;
            view.ImportChecked = settings.ScheduledImportEnabled;
            TimeSpan value = GetValueOrDefault(settings.ImportPeriod);
            // TotalMinutes is a double formatted with the shared format provider, so a 90-minute
            // period is written as "90".
            view.NumericIntervalText = value.TotalMinutes.ToString(Constants.LogFormatProvider);            
            view.AutoStartChecked = autoStart.Enabled;

            // Adds items to List Box.  
            //Second parameter indicates if item is checked.
            foreach (SourceConnection connection in settings.SourceConnections)
            {
                view.AddCheckBoxItem(new ConnectionWrapper(connection), connection.ImportScheduled);
            }
        }

        public void ScheduledImportWasChanged()
        {
            // Enable/Disable other options
            bool isEnabled = view.ImportChecked;
            view.NumericIntervalEnabled = isEnabled;
            view.ScheduledLabelEnabled = isEnabled;
            view.ListEnabled = isEnabled;

            // Don't forget to check if Dialog can be submitted
            CheckIfDialogCanBeSubmitted();
        }

        public void Save()
        {
            try
            {
                // FillUserSettings changes the live UserSettings object in place. The dialog
                // closes only when both that and the save succeed.
                FillUserSettings(settingHelper.UserSettings, view.ImportChecked, view.NumericIntervalText, view.AutoStartChecked, view.SelectedItems);
                settingHelper.SaveAndLoadUserSettings();
                view.Close();
            }
            catch (Exception e)
            {
                log.Error("Exception during saving scheduled import settings.", e);
                // Reloading after a failure replaces whatever FillUserSettings had already
                // changed, e.g. ScheduledImportEnabled, which is set before an unparsable interval
                // throws. The exception's own message, such as the missing-source text, is what
                // the user sees.
                settingHelper.LoadSettings();
                shellHelper.ShowErrorMessageBox(e.Message);
            }
        }

        public void FillUserSettings(UserSettings settings, bool scheduledImportEnabled, string textInterval, bool autoStartEnabled, IList<ConnectionWrapper> selectedItems)
        {
            // Checked before any field is written, so this error leaves the settings untouched.
            if (scheduledImportEnabled && selectedItems.Count == 0)
            {
                throw new ZalvelorApplicationException("Please select at least one import source.");
            }

            settings.ScheduledImportEnabled = scheduledImportEnabled;
            int minutes;
            // Any whole number Int32.TryParse accepts becomes minutes, e.g. "45" gives a 45-minute
            // ImportPeriod, while text such as "1.5" throws.
            if (!Int32.TryParse(textInterval, out minutes))
            {
                log.ErrorFormat("Can not convert interval provider to time period. Entered interval provider is : {0}",
                                textInterval);
                throw new ZalvelorApplicationException("Invalid interval period. Please change scheduled interval");
            }
            settings.ImportPeriod = new TimeSpan(0, minutes, 0);

            // Clear isScheduled flag on all sources
            foreach (SourceConnection connection in settings.SourceConnections)
            {
                // Clearing every flag first means a source unticked in the list ends up
                // unscheduled.
                connection.ImportScheduled = false;
            }

            // Put isScheduled flag only on selected sources
            foreach (ConnectionWrapper wrapper in selectedItems)
            {
                wrapper.Source.ImportScheduled = true;
            }            

            settings.AutoStartEnabled = autoStartEnabled;
            // Both the stored flag and the auto-start mechanism are set, so the two agree after
            // saving.
            autoStart.Enabled = autoStartEnabled;            
        }

        public void CheckIfDialogCanBeSubmitted()
        {
            view.SubmitEnabled = CheckIfDialogCanBeSubmittedInternal(view.ImportChecked, view.SelectedItems);
        }

        /// <summary>
        /// Static and free of the view, so the rule can be checked on its own. With import
        /// disabled, submit is always allowed. With import enabled, submit needs a non-null list
        /// with at least one item, so enabled with zero items returns false.
        /// </summary>
        public static bool CheckIfDialogCanBeSubmittedInternal(bool enabled, ICollection<ConnectionWrapper> selectedItems)
        {
            if (!enabled) return true;
            if (selectedItems == null) return false;
            return selectedItems.Count > 0;
        }

        #endregion
    }
}
