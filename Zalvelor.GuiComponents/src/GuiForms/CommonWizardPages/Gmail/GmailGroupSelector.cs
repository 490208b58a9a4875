/*
 * Wizard page where the user chooses between importing all Gmail contacts and importing one
 * contact group, and can fetch the group names in the background. Load groups starts the job
 * controller, which runs DelgateToBeAsynchronouslyCalled to build sync settings from the Gmail
 * connection page and ask a sync controller for the groups. The start and finish callbacks disable
 * and then re-enable the page and the wizard buttons. A successful result refills the combo box
 * and keeps the earlier selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Zalvelor.Controller;
using Zalvelor.Globals;
using Zalvelor.GuiComponents.SyncHelpers;
using Zalvelor.GuiComponents.GuiForms.CommonWizardPages.CommonControls;
using BackgroundJob = Zalvelor.GuiComponents.GuiForms.CommonWizardPages.CommonControls.BackgroundJob;

namespace Zalvelor.GuiComponents.GuiForms.CommonWizardPages.Gmail
{
    public class GmailGroupSelector : BaseWizardPage, IGmailGroupSelector
    {
        private IContainer components;
        private RadioButton radioAllGroups;
        private Label label3;
        private RadioButton radioParticularGroup;
        private Label label1;
        private BackgroundJob backgroundJob;
        private Panel panel2;
        private ComboBox comboGroups;
        private Button buttonLoadGroups;

        private readonly IBackgroundJobController backgroundJobController;
        private readonly ISyncControllerFactory syncControllerFactory;
        private readonly ISourceSpecificsContainer sourceSpecificsContainer;
        private readonly SynchronizationContext syncContext;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            radioAllGroups = new RadioButton();
            label3 = new Label();
            radioParticularGroup = new RadioButton();
            label1 = new Label();
            backgroundJob = new BackgroundJob();
            panel2 = new Panel();
            comboGroups = new ComboBox();
            buttonLoadGroups = new Button();
            SuspendLayout();
            // 
            // radioAllGroups
            // 
            radioAllGroups.AutoSize = true;
            radioAllGroups.Checked = true;
            radioAllGroups.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            radioAllGroups.Location = new Point(78, 45);
            radioAllGroups.Name = "radioAllGroups";
            radioAllGroups.Size = new Size(91, 17);
            radioAllGroups.TabIndex = 27;
            radioAllGroups.TabStop = true;
            radioAllGroups.Text = "All contacts";
            radioAllGroups.UseVisualStyleBackColor = true;
            radioAllGroups.CheckedChanged += radioAllGroups_CheckedChanged;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new Font("Tahoma", 8.25F);
            label3.Location = new Point(94, 60);
            label3.Name = "label3";
            label3.Size = new Size(213, 13);
            label3.TabIndex = 28;
            label3.Text = "Import all contacts from your address book";
            // 
            // radioParticularGroup
            // 
            radioParticularGroup.AutoSize = true;
            radioParticularGroup.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            radioParticularGroup.Location = new Point(78, 94);
            radioParticularGroup.Name = "radioParticularGroup";
            radioParticularGroup.Size = new Size(163, 17);
            radioParticularGroup.TabIndex = 29;
            radioParticularGroup.Text = "From the prticular group";
            radioParticularGroup.UseVisualStyleBackColor = true;
            radioParticularGroup.CheckedChanged += radioParticularGroup_CheckedChanged;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Tahoma", 8.25F);
            label1.Location = new Point(94, 109);
            label1.Name = "label1";
            label1.Size = new Size(268, 13);
            label1.TabIndex = 30;
            label1.Text = "Import contacts only from the particular contact group";
            // 
            // backgroundJob
            // 
            backgroundJob.Controller = null;
            backgroundJob.Location = new Point(94, 161);
            backgroundJob.Name = "backgroundJob";
            backgroundJob.ProgressBarValue = 0;
            backgroundJob.Size = new Size(348, 95);
            backgroundJob.TabIndex = 31;
            backgroundJob.ViewLogVisible = false;
            // 
            // panel2
            // 
            panel2.Location = new Point(0, 0);
            panel2.Name = "panel2";
            panel2.Size = new Size(69, 300);
            panel2.TabIndex = 35;
            // 
            // comboGroups
            // 
            comboGroups.DropDownStyle = ComboBoxStyle.DropDownList;
            comboGroups.FormattingEnabled = true;
            comboGroups.Location = new Point(97, 134);
            comboGroups.MaxDropDownItems = 10;
            comboGroups.Name = "comboGroups";
            comboGroups.Size = new Size(247, 21);
            comboGroups.TabIndex = 36;
            comboGroups.SelectedIndexChanged += comboGroups_SelectedIndexChanged;
            // 
            // buttonLoadGroups
            // 
            buttonLoadGroups.BackColor = Color.Silver;
            buttonLoadGroups.Location = new Point(350, 132);
            buttonLoadGroups.Name = "buttonLoadGroups";
            buttonLoadGroups.Size = new Size(81, 23);
            buttonLoadGroups.TabIndex = 37;
            buttonLoadGroups.Text = "Load groups";
            buttonLoadGroups.UseVisualStyleBackColor = false;
            buttonLoadGroups.Click += buttonLoadGroups_Click;
            // 
            // GmailGroupSelector
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            Controls.Add(buttonLoadGroups);
            Controls.Add(comboGroups);
            Controls.Add(panel2);
            Controls.Add(backgroundJob);
            Controls.Add(radioParticularGroup);
            Controls.Add(label1);
            Controls.Add(radioAllGroups);
            Controls.Add(label3);
            Name = "GmailGroupSelector";
            Size = new Size(485, 301);
            Load += GmailGroupSelector_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        public GmailGroupSelector(IBackgroundJobController backgroundJobController, ISyncControllerFactory syncControllerFactory, ISourceSpecificsContainer sourceSpecificsContainer)
            : base("Select Gmail groups")
        {
            this.sourceSpecificsContainer = sourceSpecificsContainer;
            this.syncControllerFactory = syncControllerFactory;
            this.backgroundJobController = backgroundJobController;
            InitializeComponent();
            // Must run after InitializeComponent, because it hands backgroundJob to the controller
            // as its view, and that control only exists once InitializeComponent has run.
            InitTestController();
            // Captured on the constructing thread and copied later into the sync settings used by
            // the background job.
            syncContext = SynchronizationContext.Current;
        }

        public bool ApplySelectedGroups
        {
            get
            {
                return radioParticularGroup.Checked;
            }
            set
            {
                radioParticularGroup.Checked = value;
            }
        }

        public string SelectedGroup
        {
            get { return comboGroups.Text; }
            set { SetValueToComboBox(value); }
        }

        /// <summary>
        /// Null or empty input leaves the selection unchanged. Because the combo box is a drop-down
        /// list, its text can only show an existing item, so an unmatched value is added first. A
        /// case-insensitive match keeps the item's own spelling: with items "Friends" and "Work",
        /// the input "friends" selects "Friends" and adds nothing.
        /// </summary>
        private void SetValueToComboBox(string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            var foundText = ContainsItemsCaseInsensitive(comboGroups.Items, text);
            if (foundText == null)
            {
                foundText = text;
                comboGroups.Items.Add(text);
            }
            comboGroups.Text = foundText;
        }

        /// <summary>
        /// Returns the ToString text of the first item equal to valueToCompare ignoring case, or
        /// null when no item matches or the list is empty.
        /// </summary>
        private static string ContainsItemsCaseInsensitive(IEnumerable items, string valueToCompare)
        {
            foreach (object item in items)
            {
                if (string.Equals(item.ToString(), valueToCompare, StringComparison.OrdinalIgnoreCase))
                {
                    return item.ToString();
                }
            }
            return null;
        }

        /// <summary>
        /// All contacts is checked by default, so on first load this disables the combo box, the
        /// job view and the Load groups button.
        /// </summary>
        private void GmailGroupSelector_Load(object sender, EventArgs e)
        {
            EnableSelectGroupsControllsOnRatioButtonChanged();
        }

        private void InitTestController()
        {
            backgroundJobController.DoTheJobDelegate = DelgateToBeAsynchronouslyCalled;
            backgroundJobController.View = backgroundJob;
            backgroundJobController.JobStartedEventHandler += OnTestStarted;
            backgroundJobController.JobFinishedEventHandler += OnTestFinished;
            backgroundJobController.Reset("Gmail groups were not loaded.");
            backgroundJobController.MessageDuringCall = "Loading group from Gmail...";
        }

        private void OnTestStarted()
        {
            EnableWizardControls(false);
        }

        private void OnTestFinished(SyncStatus result)
        {
            SetSuccessfullStatusAndFillGroups(result);
            EnableWizardControls(true);
        }

        private void SetSuccessfullStatusAndFillGroups(SyncStatus result)
        {
            // Any status other than Success returns here without touching the status text or the
            // list.
            if (result.ResultStatus != SyncReturnType.Success) return;

            var groups = result as SyncStatusGroups;
            string message = string.Format(Constants.LogFormatProvider, "Successfully loaded {0} groups", result.Count);
            backgroundJob.UpdateStatusText(message, true);
            // A Success status that is not a SyncStatusGroups updates only the count text.
            if (groups == null)
            {
                return;
            }
            FillGroupsIntoList(groups.Groups);
        }

        /// <summary>
        /// The current text is saved before Clear and restored afterwards, so a group chosen before
        /// a reload stays selected. If that group is missing from the new list, SetValueToComboBox
        /// adds it back.
        /// </summary>
        private void FillGroupsIntoList(IEnumerable<string> groups)
        {
            string selectedItem = SelectedGroup;
            comboGroups.Items.Clear();
            foreach (var group in groups)
            {
                comboGroups.Items.Add(group);
            }
            SelectedGroup = selectedItem;
        }

        /// <summary>
        /// Called with false when the job starts and true when it finishes. The wizard is told to
        /// refresh so its Next, Back and Quit buttons pick up the new flags. The group controls
        /// take the same flag whichever radio button is checked.
        /// </summary>
        private void EnableWizardControls(bool isEnabled)
        {
            buttonLoadGroups.Enabled = isEnabled;
            IsNextEnabled = isEnabled;
            IsBackEnabled = isEnabled;
            IsQuitEnabled = isEnabled;
            TriggerWizardShouldRefreshControls();
            radioAllGroups.Enabled = isEnabled;
            radioParticularGroup.Enabled = isEnabled;
            EnableSelectGroupControls(isEnabled);
        }

        /// <summary>
        /// Passed to the job controller as DoTheJobDelegate. The sync controller is looked up by
        /// the string form of settings.SyncType, so the settings are built first.
        /// </summary>
        private SyncStatus DelgateToBeAsynchronouslyCalled()
        {
            SyncSettings settings = CreateSyncSettings();
            ISyncController controller = syncControllerFactory.GetObject<ISyncController>(settings.SyncType.ToString());
            return controller.LoadGroups(settings);
        }

        /// <summary>
        /// Reads the Gmail connection page from the wizard. OAuth settings already stored there
        /// take priority; otherwise new settings are created from that page. In both cases the
        /// captured synchronization context is attached before returning.
        /// </summary>
        private SyncSettings CreateSyncSettings()
        {
            IGmailConnectionProperties gmailConnectionCreation = FindWizardActivePage<IGmailConnectionProperties>();
            
            SyncSettings settings;
            if (gmailConnectionCreation.OAuthSyncSettings != null)
            {
                settings = gmailConnectionCreation.OAuthSyncSettings;
            }
            else
            {
                settings = gmailConnectionCreation.CreateSyncSettings();
            }

            settings.SyncContext = syncContext;

            return settings;
        }

        private void radioAllGroups_CheckedChanged(object sender, EventArgs e)
        {
            UserRatioSelectionChanged();
        }

        private void radioParticularGroup_CheckedChanged(object sender, EventArgs e)
        {
            UserRatioSelectionChanged();
        }

        private void UserRatioSelectionChanged()
        {
            EnableWizardControlsWhenListCheckChanged();
            EnableSelectGroupsControllsOnRatioButtonChanged();
        }

        private void EnableSelectGroupsControllsOnRatioButtonChanged()
        {
            bool isEnabled = radioParticularGroup.Checked;
            EnableSelectGroupControls(isEnabled);
        }

        private void EnableSelectGroupControls(bool isEnabled)
        {
            comboGroups.Enabled = isEnabled;
            backgroundJob.Enabled = isEnabled;
            buttonLoadGroups.Enabled = isEnabled;
        }

        /// <summary>
        /// Next is always enabled for All contacts. For a particular group it needs non-empty combo
        /// text, so the user cannot continue until a group is loaded and chosen.
        /// </summary>
        private void EnableWizardControlsWhenListCheckChanged()
        {
            IsNextEnabled = true;
            if (radioParticularGroup.Checked)
            {
                IsNextEnabled = !string.IsNullOrEmpty(comboGroups.Text);
            }
            TriggerWizardShouldRefreshControls();
        }

        private void comboGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableWizardControlsWhenListCheckChanged();
        }

        private void buttonLoadGroups_Click(object sender, EventArgs e)
        {
            backgroundJobController.StartBackgroundJob();
        }


    }
}
