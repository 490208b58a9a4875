using Zalvelor.Globals;
using Zalvelor.Controller;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using Zalvelor.GuiComponents.GuiForms.CommonWizardPages;
using Zalvelor.GuiComponents.GuiForms.CommonWizardPages.CommonControls;

namespace Zalvelor.GuiComponents.GuiForms {
    /// <summary>
    /// Controls the contents of an IBackgroundJobView.
    /// </summary>
    [SuppressMessage(
        "Microsoft.Design",
        "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    public class BackgroundJobController : IBackgroundJobController {
        #region Private members

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private DoTheJobDelegate doTheJobDelegate;
        private IBackgroundJobView view;
        private string messageDuringCall;
        private readonly Timer timer1 = new Timer();
        private readonly BackgroundWorker backgroundWorker1 = new BackgroundWorker();
        private readonly IShellHelper shellHelper;

        #endregion Private members

        #region Public events

        /// <summary>
        /// Starts as an empty delegate so raising it needs no null check, even with no subscribers.
        /// </summary>
        private ActionEventHandler jobStartedEventHandler = delegate { };

        /// <summary>
        /// Occurs when a background job starts.
        /// </summary>
        public event ActionEventHandler JobStartedEventHandler {
            add { jobStartedEventHandler += value; }
            remove { jobStartedEventHandler -= value; }
        }

        private Action<SyncStatus> jobFinishedEventHandler = delegate { };

        /// <summary>
        /// Occurs when a background job is finsihed.
        /// </summary>
        public event Action<SyncStatus> JobFinishedEventHandler {
            add { jobFinishedEventHandler += value; }
            remove { jobFinishedEventHandler -= value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initialises a new instance of the BackgroundJobController class.
        /// </summary>
        public BackgroundJobController(IShellHelper shellHelper) {
            this.shellHelper = shellHelper;

            // Handlers are attached once here; the worker and timer live as long as this
            // controller and are never disposed by it.
            timer1.Tick += TimerTick;
            backgroundWorker1.DoWork += BackgroundWorkerDoWork;
            backgroundWorker1.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
        }

        #endregion Constructor

        #region Public properties

        /// <summary>
        /// Gets or sets a view to control.
        /// </summary>
        public IBackgroundJobView View {
            get {
                return view;
            }
            set {
                view = value;
                // View must be set before StartBackgroundJob or Reset, which use it without a null
                // check.
                InitView();
            }
        }

        /// <summary>
        /// Inits the view contents.
        /// </summary>
        private void InitView() {
            view.Controller = this;
            view.ViewLogVisible = false;
        }

        /// <summary>
        /// Gets or sets a job to do in background.
        /// </summary>
        public DoTheJobDelegate DoTheJobDelegate {
            get {
                return doTheJobDelegate;
            }
            set {
                doTheJobDelegate = value;
            }
        }

        /// <summary>
        /// Gets or sets a message to display on a view.
        /// </summary>
        public string MessageDuringCall {
            get {
                return messageDuringCall;
            }
            set {
                messageDuringCall = value;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Starts a background job by executing DoTheJobDelegate.
        /// </summary>
        public void StartBackgroundJob() {
            // Shows the in-progress message as a success-styled status and hides the log link
            // while the job runs.
            EnableControls(messageDuringCall, true, false);
            View.ProgressBarValue = 0;
            view.ViewLogVisible = false;

            // The timer only animates the bar; it does not show real progress.
            timer1.Enabled = true;
            // Throws if a job is still running, because the BackgroundWorker is busy.
            backgroundWorker1.RunWorkerAsync();

            jobStartedEventHandler();
        }

        #endregion

        #region Private methods

        private void TimerTick(object sender, EventArgs e) {
            // Wraps the bar back to zero at the maximum so the animation keeps cycling until the
            // job ends.
            View.IncrementProgressBar(1);
            if (View.ProgressBarValue == View.ProgressBarMaximum) {
                View.ProgressBarValue = 0;
            }
        }

        private void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e) {
            // Runs on a worker thread; DoTheJobDelegate must not touch controls directly.
            e.Result = DoAsynchronousWork();
        }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes")]
        public SyncStatus DoAsynchronousWork() {
            // Every exception becomes an Error status, so the completion handler always
            // gets a SyncStatus result.
            try {
                return DoTheJobDelegate();
            } catch (Exception ex) {
                log.Error("Exception during calling DoTheJobDelegate.", ex);
                return new SyncStatus(SyncReturnType.Error, "Internal error. Please contact Zalvelor support on http://zalvelor.example/support.", true);
            }
        }

        private void BackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            // Result is never null because DoAsynchronousWork always returns a status or catches.
            var syncStatus = (SyncStatus)e.Result;
            try {
                SetProgressBarComplete();
                var isSuccess = syncStatus.ResultStatus == SyncReturnType.Success;
                EnableControls(syncStatus.ErrorMessage, isSuccess, syncStatus.ShowLog);
            }
            finally {
                // In finally so subscribers are told the job ended even if updating the view
                // throws.
                jobFinishedEventHandler(syncStatus);
            }
        }

        private void SetProgressBarComplete() {
            // The timer is stopped before the bar is filled so a late tick cannot wrap it back to
            // zero.
            timer1.Enabled = false;
            View.ProgressBarValue = View.ProgressBarMaximum;
        }

        /// <summary>
        /// Enables and disables controls on a view.
        /// </summary>
        private void EnableControls(string statusString, bool isSuccess, bool showLog) {
            View.UpdateStatusText(statusString, isSuccess);
            View.ViewLogVisible = showLog;
        }

        /// <summary>
        /// Resets the view controller.
        /// </summary>
        /// <param name="initialStatusText">Initial teaxt for a view statusText control.</param>
        public void Reset(string initialStatusText) {
            View.ProgressBarValue = 0;
            View.UpdateStatusText(initialStatusText, true);
        }

        #endregion Private methods

        #region IBackgroundJobView Members

        public void ShowLog() {
            shellHelper.OpenLog();
        }

        #endregion
    }
}
