/*
 * Defines how a job runs in the background: the controller runs the supplied job delegate, raises
 * started and finished events with the resulting sync status, and reports to the view it is paired
 * with. Reset returns it to an initial status text, and ShowLog opens the log.
 */
using System;
using Zalvelor.GuiComponents.GuiForms.CommonWizardPages.CommonControls;
using Zalvelor.Controller;

namespace Zalvelor.GuiComponents.GuiForms
{
    public delegate void ActionEventHandler();
    public delegate SyncStatus DoTheJobDelegate();

    public interface IBackgroundJobController
    {
        event ActionEventHandler JobStartedEventHandler;
        event Action<SyncStatus> JobFinishedEventHandler;
        IBackgroundJobView View { get; set; }
        DoTheJobDelegate DoTheJobDelegate { get; set; }
        string MessageDuringCall { get; set; }

        void StartBackgroundJob();

        void Reset(string initialStatusText);

        void ShowLog();
    }
}
