/*
 * The view half of a background job: the controller drives it through the IBackgroundJobView
 * members (progress, status text and colour, log link visibility). The only way back to the
 * controller is the View log link. Its three controls are created in code at fixed positions.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zalvelor.GuiComponents.GuiForms.CommonWizardPages.CommonControls
{
    /// <summary>
    /// Progress bar, status text and View log link of a job run by an IBackgroundJobController.
    /// </summary>
    public class BackgroundJob : UserControl, IBackgroundJobView
    {
        private readonly ProgressBar progressBar;
        private readonly Label labelStatus;
        private readonly LinkLabel linkViewLog;

        public BackgroundJob()
        {
            progressBar = new ProgressBar { Location = new Point(0, 0), Size = new Size(340, 18), Name = "progressBar" };
            labelStatus = new Label { Location = new Point(0, 24), Size = new Size(340, 40), Name = "labelStatus" };
            linkViewLog = new LinkLabel { Location = new Point(0, 66), AutoSize = true, Name = "linkViewLog", Text = "View log" };
            linkViewLog.LinkClicked += LinkViewLogClicked;
            Controls.Add(progressBar);
            Controls.Add(labelStatus);
            Controls.Add(linkViewLog);
            Size = new Size(348, 87);
        }

        /// <summary>
        /// Must be set before the link can be clicked, as the click handler calls it without a
        /// check.
        /// </summary>
        public IBackgroundJobController Controller { get; set; }

        public int ProgressBarValue
        {
            get { return progressBar.Value; }
            // ProgressBar throws ArgumentOutOfRangeException for a value outside its Minimum to
            // Maximum range.
            set { progressBar.Value = value; }
        }

        public int ProgressBarMaximum
        {
            // Read-only here, so it stays at the ProgressBar default of 100 unless something else
            // changes it.
            get { return progressBar.Maximum; }
        }

        public bool ViewLogVisible
        {
            get { return linkViewLog.Visible; }
            set { linkViewLog.Visible = value; }
        }

        public void UpdateStatusText(string status, bool isSuccess)
        {
            labelStatus.Text = status;
            // Green marks success and dark red failure, so the same label serves both outcomes.
            labelStatus.ForeColor = isSuccess ? Color.DarkGreen : Color.DarkRed;
        }

        public void IncrementProgressBar(int incrementValue)
        {
            // Increment clamps at Maximum, so unlike the Value setter an overshoot does not throw.
            progressBar.Increment(incrementValue);
        }

        private void LinkViewLogClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Controller.ShowLog();
        }
    }
}
