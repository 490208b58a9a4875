/*
 * Lets a wizard page pick a contacts folder. GetFolderName gets a folder helper from the sync
 * controller factory, opens its folder picker, and writes the chosen folder name into the view.
 * Any failure is caught, logged and shown in an error box.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Zalvelor.Enablers.Outlook;
using Zalvelor.Globals;
using log4net;
using System.Reflection;

namespace Zalvelor.GuiComponents.GuiForms
{
    public class OutlookSourceController
    {
        private readonly IOutlookSource view;
        private readonly ISyncControllerFactory syncControllerFactory;
        private readonly IShellHelper shellHelper;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public OutlookSourceController(ISyncControllerFactory syncControllerFactory, IShellHelper shellHelper, IOutlookSource view)
        {
            this.shellHelper = shellHelper;
            this.syncControllerFactory = syncControllerFactory;
            this.view = view;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void GetFolderName()
        {
            try
            {
                IOutlookSpecific outlookSpecific = syncControllerFactory.GetObject<IOutlookSpecific>("OutlookSpecific");
                PeakFolderReturn peakFolderReturn = outlookSpecific.PeekFolder();

                // Reactivates the wizard window as soon as the picker returns, whether or not a
                // folder was chosen.
                view.TriggerWizardShouldActivateWindow();
                // A cancelled picker ends here silently and leaves the view unchanged.
                if (!peakFolderReturn.WasSelected)
                {
                    return;
                }
                // A folder of the wrong item type is rejected with an error box and is not stored.
                if (!peakFolderReturn.IsCorrectType)
                {
                    shellHelper.ShowErrorMessageBox("Please select Outlook folder with Contacts type.");
                    return;
                }
                view.OutlookFolder = peakFolderReturn.FolderName;
                // The refresh comes after the folder name is set, so it reflects the new value.
                view.TriggerWizardShouldRefreshControls();
            }
            catch (Exception e)
            {
                var message = "Error during selecting Outlook folder. Please contact Zalvelor support on http://www.vendor.example/support.";
                // An application exception's own message replaces the generic text, while other
                // exceptions show the generic one; either way the exception is logged with the
                // shown message.
                if (e is ZalvelorApplicationException)
                {
                    message = e.Message;
                }
                log.Error(message, e);
                shellHelper.ShowErrorMessageBox(message);
            }
        }
    }
}
