using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Zalvelor.Controller;
using Zalvelor.Globals;
using Zalvelor.GuiComponents.GuiForms.CommonWizardPages;
using Zalvelor.GuiComponents.GuiForms.CommonWizardPages.CommonControls;
using Zalvelor.GuiComponents.SyncHelpers;
using Action = System.Action;

namespace Zalvelor.GuiComponents.GuiForms
{
    /// <summary>
    /// GUI that provides username and pasword.
    /// </summary>
    public class UserNamePassword : BaseWizardPage, IUserNamePassword
    {
        /// <summary>
        /// Captured at the end of the constructor, on the UI thread, so that the background check
        /// can post back to the form.
        /// </summary>
        private readonly SynchronizationContext syncCtx;
        private readonly IBackgroundJobController backgroundJobController;
        private readonly ISyncControllerFactory syncControllerFactory;
        private readonly BaseSourceSpecific baseSourceSpecific;

        private IContainer components;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private BackgroundJob backgroundJob;
        private UserNamePasswordControl userNamePasswordControl;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button buttonTest;
        private System.Windows.Forms.RichTextBox richWarning;

        /// <summary>
        /// Gets or sets the shell helper.
        /// </summary>
        /// <value>The shell helper.</value>
        public IShellHelper ShellHelper { get; set; }

        /// <summary>Initializes a new instance of the <see cref="UserNamePassword"/> class.
        /// </summary>
        protected UserNamePassword(IBackgroundJobController backgroundJobController, ISyncControllerFactory syncControllerFactory, BaseSourceSpecific baseSourceSpecific)
            : base(false)
        {
            this.baseSourceSpecific = baseSourceSpecific;
            this.syncControllerFactory = syncControllerFactory;
            this.backgroundJobController = backgroundJobController;
            InitializeComponent();
            WarningText = string.Empty;

            // Must run after InitializeComponent, because it hands backgroundJob to the controller
            // and backgroundJob is null until then.
            InitValidateUserNamePasswordController();

            userNamePasswordControl.PropertiesChanged += UserNamePasswordControlWasChanged;

            // Runs before syncCtx is set and with no refresh event, so the buttons start in the
            // right state without asking the wizard to redraw while it is being built.
            ChangedCredentials(false);

            syncCtx = SynchronizationContext.Current;
        }

        /// <summary>
        /// Gets or sets the text of the warning.
        /// </summary>
        /// <value>The text of the warning text.</value>
        protected string WarningText
        {
            get { return richWarning.Text; }
            set { richWarning.Text = value; }
        }

        /// <summary>
        /// Instantiate background job controller for validating credentials.
        /// </summary>
        private void InitValidateUserNamePasswordController()
        {
            // The delegate runs away from the UI thread, so it must not touch controls except by
            // reading UserName and Password through CreateSyncSettings.
            backgroundJobController.DoTheJobDelegate = DelgateToBeAsynchronouslyCalled;
            backgroundJobController.View = backgroundJob;
            backgroundJobController.JobStartedEventHandler += OnTestStarted;
            backgroundJobController.JobFinishedEventHandler += OnTestFinished;
            backgroundJobController.MessageDuringCall = "Testing connection...";
        }

        /// <summary>
        /// Picks the sync controller by the name of the settings' SyncType and returns its status
        /// for OnTestFinished.
        /// </summary>
        private SyncStatus DelgateToBeAsynchronouslyCalled()
        {
            // create settings
            SyncSettings settings = CreateSyncSettings();
            // Gives the sync code the UI context captured in the constructor, so it can post
            // results back to the form.
            settings.SyncContext = syncCtx;

            // create new controller
            ISyncController syncController = syncControllerFactory.GetObject<ISyncController>(settings.SyncType.ToString());

            // try to check authentication
            return syncController.CheckAuthentication(settings);
        }

        /// <summary>
        /// Creates the sync settings; may be overridden by derived classes.
        /// </summary>
        /// <returns>The <see cref="SyncSettings"/>.</returns>
        public virtual SyncSettings CreateSyncSettings()
        {
            return baseSourceSpecific.InitSettingsFromUserNamePassword(UserName, Password);
        }

        /// <summary>
        /// Event will be raised when username or password changed.
        /// </summary>
        private void UserNamePasswordControlWasChanged()
        {
            ChangedCredentials(true);
        }

        /// <summary>
        /// Gets username
        /// </summary>
        /// <value>The username value.</value>
        public string UserName
        {
            get { return userNamePasswordControl.UserName; }
            set { userNamePasswordControl.UserName = value; }
        }

        /// <summary>
        /// Gets password
        /// </summary>
        /// <value>The password value.</value>
        public string Password
        {
            get { return userNamePasswordControl.Password; }
            set { userNamePasswordControl.Password = value; }
        }

        /// <summary>
        /// Gets the connection name.
        /// </summary>
        /// <value>The name of the connection.</value>
        public string ConnectionName
        {
            get { return userNamePasswordControl.ConnectionName; }
            set { userNamePasswordControl.ConnectionName = value; }
        }

        /// <summary>
        /// Gets the user name password control.
        /// </summary>
        /// <value>The user name password control.</value>
        protected UserNamePasswordControl UserNamePasswordControl
        {
            get { return userNamePasswordControl; }
        }

        /// <summary>
        /// Gets the caption for user name textbox.
        /// </summary>
        protected string UserNameCaption
        {
            get { return userNamePasswordControl.UserNameCaption; }
            set { userNamePasswordControl.UserNameCaption = value; }
        }

        /// <summary>
        /// Gets a value indicating whether skip username and password check.
        /// </summary>
        /// <value><c>true</c> if [skip username password check]; otherwise, <c>false</c>.</value>
        protected bool SkipUsernamePasswordCheck { get; set; }

        /// <summary>Gets or sets a value indicating whether this instance is edit mode.
        /// </summary>
        /// <value><c>true</c> if this instance is edit mode; otherwise, <c>false</c>.</value>
        public bool IsEditMode { get; set; }

        /// <summary>Gets the type of the connection.
        /// </summary>
        /// <value>The type of the connection.</value>
        public SourceType ConnectionType
        {
            get { return baseSourceSpecific.SourceType; }
        }

        /// <summary>
        /// Enables or disable buttons Test and Next.
        /// </summary>
        /// <param name="enabled">The enabled.</param>
        /// <param name="throwEvent">if set to <c>true</c> [throw event].</param>
        private void EnableTestAndNextButton(bool enabled, bool throwEvent)
        {
            buttonTest.Enabled = enabled;
            IsNextEnabled = enabled;
            if (throwEvent)
            {
                TriggerWizardShouldRefreshControls();
            }
        }

        /// <summary>
        /// Updates the state of buttons depending on username and password.
        /// </summary>
        /// <param name="throwEvent">if set to <c>true</c> [throw event].</param>
        private void ChangedCredentials(bool throwEvent)
        {
            bool enabled = false;
            // A derived page can set this flag to allow Test and Next with empty credentials.
            if (SkipUsernamePasswordCheck)
            {
                enabled = true;
            }
            else if (!string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(Password))
            {
                enabled = true;
            }
            // Any edit clears an earlier test result, so a success message never stays next to
            // credentials that were not tested.
            backgroundJobController.Reset("Connection was not tested!");
            EnableTestAndNextButton(enabled, throwEvent);
        }

        /// <summary>
        /// Called when test has started.
        /// </summary>
        private void OnTestStarted()
        {
            EnableControls(false);
        }

        /// <summary>
        /// Called when test has finished.
        /// </summary>
        /// <param name="result">The <see cref="SyncStatus"/> result.</param>
        private void OnTestFinished(SyncStatus result)
        {
            SetSuccessfullStatus(result);
            EnableControls(true);
        }

        /// <summary>
        /// Sets success status.
        /// </summary>
        /// <param name="result">The <see cref="SyncStatus"/> result</param>
        private void SetSuccessfullStatus(SyncStatus result)
        {
            // Only a success is reported here; any other status is left for the background job
            // view to show.
            if ( result.ResultStatus != SyncReturnType.Success)
            {
                return;
            }
            var message = string.Format(Constants.LogFormatProvider, "Connection was tested successfully! Found {0} contacts", result.Count);
            backgroundJob.UpdateStatusText(message, true);
        }

        /// <summary>
        /// Enables the Test and Next button and others.
        /// </summary>
        /// <param name="isEnabled">Enable or not.</param>
        private void EnableControls(bool isEnabled)
        {
            // Disabling the input while a test runs keeps the credentials from changing under it;
            // changing them would also reset the job.
            userNamePasswordControl.Enabled = isEnabled;
            buttonTest.Enabled = isEnabled;
            IsNextEnabled = isEnabled;
            IsBackEnabled = isEnabled;
            IsQuitEnabled = isEnabled;
            TriggerWizardShouldRefreshControls();
        }

        /// <summary>Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public override string Title
        {
            get
            {
                return IsEditMode ? "Edit source" : "Create new source";
            }
        }

        /// <summary>
        /// Handles the Click event of the buttonTest control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void buttonTest_Click(object sender, EventArgs e)
        {
            backgroundJobController.StartBackgroundJob();
        }

        private void richWarning_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            // Any link in the warning text goes to the shell helper, which must be set before the
            // user can click.
            ShellHelper.OpenUrl(e.LinkText);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.backgroundJob = new Zalvelor.GuiComponents.GuiForms.CommonWizardPages.CommonControls.BackgroundJob();
            this.userNamePasswordControl = new Zalvelor.GuiComponents.GuiForms.CommonWizardPages.UserNamePasswordControl();
            this.label6 = new System.Windows.Forms.Label();
            this.buttonTest = new System.Windows.Forms.Button();
            this.richWarning = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(80, 300);
            this.panel2.TabIndex = 23;
            this.panel3.Location = new System.Drawing.Point(80, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(400, 28);
            this.panel3.TabIndex = 24;
            this.backgroundJob.Controller = null;
            this.backgroundJob.Location = new System.Drawing.Point(85, 165);
            this.backgroundJob.Name = "backgroundJob";
            this.backgroundJob.ProgressBarValue = 0;
            this.backgroundJob.Size = new System.Drawing.Size(348, 87);
            this.backgroundJob.TabIndex = 700;
            this.backgroundJob.TabStop = false;
            this.backgroundJob.ViewLogVisible = false;
            this.userNamePasswordControl.ConnectionName = "";
            this.userNamePasswordControl.Location = new System.Drawing.Point(81, 30);
            this.userNamePasswordControl.Name = "userNamePasswordControl";
            this.userNamePasswordControl.Password = "";
            this.userNamePasswordControl.Size = new System.Drawing.Size(304, 98);
            this.userNamePasswordControl.TabIndex = 25;
            this.userNamePasswordControl.UserName = "";
            this.userNamePasswordControl.UserNameCaption = "Username";
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label6.Location = new System.Drawing.Point(132, 121);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(253, 13);
            this.label6.TabIndex = 27;
            this.label6.Text = "Please test connection before proceed with wizard.";
            this.buttonTest.BackColor = System.Drawing.Color.Silver;
            this.buttonTest.Enabled = false;
            this.buttonTest.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.buttonTest.Location = new System.Drawing.Point(175, 139);
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.Size = new System.Drawing.Size(160, 23);
            this.buttonTest.TabIndex = 28;
            this.buttonTest.Text = "Test connection";
            this.buttonTest.UseVisualStyleBackColor = false;
            this.buttonTest.Click += new System.EventHandler(this.buttonTest_Click);
            this.richWarning.BackColor = System.Drawing.Color.White;
            this.richWarning.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richWarning.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.richWarning.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.richWarning.ForeColor = System.Drawing.Color.DarkRed;
            this.richWarning.Location = new System.Drawing.Point(56, 220);
            this.richWarning.Name = "richWarning";
            this.richWarning.ReadOnly = true;
            this.richWarning.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.richWarning.Size = new System.Drawing.Size(398, 57);
            this.richWarning.TabIndex = 29;
            this.richWarning.TabStop = false;
            this.richWarning.Text = "Warning here";
            this.richWarning.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.richWarning_LinkClicked);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.richWarning);
            this.Controls.Add(this.buttonTest);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.backgroundJob);
            this.Controls.Add(this.userNamePasswordControl);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.Name = "UserNamePassword";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
