/*
 * Wizard page for an Outlook source, read and written by the wizard through the IOutlookSource
 * properties. The folder box is read-only, so it changes only when OutlookSourceController sets
 * OutlookFolder after the folder picker. Both text boxes share one TextChanged handler that
 * recomputes IsNextEnabled and asks the wizard to refresh its buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvelor.GuiComponents.GuiForms
{
    /// <summary>
    /// Outlook page: the source name and the contacts folder, which the folder picker of
    /// OutlookSourceController fills. Next needs both.
    /// </summary>
    public class OutlookSource : BaseWizardPage, IOutlookSource
    {
        private readonly OutlookSourceController outlookSourceController;

        private Label labelSourceName;
        private TextBox textConnectionName;
        private Label labelFolder;
        private TextBox textFolder;
        private Button buttonSelectFolder;
        private CheckBox checkRemoveExtension;

        public OutlookSource(ISyncControllerFactory syncControllerFactory, IShellHelper shellHelper)
            : base(false)
        {
            InitializeComponent();
            // Created after InitializeComponent, so the page's controls exist before the
            // controller is handed the page.
            outlookSourceController = new OutlookSourceController(syncControllerFactory, shellHelper, this);
            // The base constructor enabled Next; it is turned off here because both fields start
            // empty.
            IsNextEnabled = false;
        }

        public override string Title
        {
            get { return IsEditMode ? "Edit Outlook source" : "Create new Outlook source"; }
        }

        public bool IsEditMode { get; set; }

        public SourceType ConnectionType
        {
            get { return SourceType.Outlook; }
        }

        public string ConnectionName
        {
            get { return textConnectionName.Text; }
            // Setting the name, as when editing an existing source, fires TextChanged and so
            // recomputes Next.
            set { textConnectionName.Text = value; }
        }

        public string OutlookFolder
        {
            get { return textFolder.Text; }
            set { textFolder.Text = value; }
        }

        public bool RemovePhoneNumberExtension
        {
            get { return checkRemoveExtension.Checked; }
            set { checkRemoveExtension.Checked = value; }
        }

        private void text_TextChanged(object sender, EventArgs e)
        {
            // For example a name "Work" with no folder yet gives false; once the picker fills the
            // folder it becomes true.
            IsNextEnabled = !string.IsNullOrEmpty(ConnectionName) && !string.IsNullOrEmpty(OutlookFolder);
            // Does nothing until the wizard controller has been given to the page.
            TriggerWizardShouldRefreshControls();
        }

        private void buttonSelectFolder_Click(object sender, EventArgs e)
        {
            outlookSourceController.GetFolderName();
        }

        private void InitializeComponent()
        {
            labelSourceName = new Label();
            textConnectionName = new TextBox();
            labelFolder = new Label();
            textFolder = new TextBox();
            buttonSelectFolder = new Button();
            checkRemoveExtension = new CheckBox();
            SuspendLayout();
            labelSourceName.AutoSize = true;
            labelSourceName.Location = new Point(88, 35);
            labelSourceName.Name = "labelSourceName";
            labelSourceName.Text = "Source name";
            textConnectionName.Location = new Point(176, 32);
            textConnectionName.Name = "textConnectionName";
            textConnectionName.Size = new Size(160, 21);
            textConnectionName.TabIndex = 1;
            textConnectionName.TextChanged += text_TextChanged;
            labelFolder.AutoSize = true;
            labelFolder.Location = new Point(88, 67);
            labelFolder.Name = "labelFolder";
            labelFolder.Text = "Contacts folder";
            textFolder.Location = new Point(176, 64);
            textFolder.Name = "textFolder";
            textFolder.ReadOnly = true;
            textFolder.Size = new Size(220, 21);
            textFolder.TabStop = false;
            textFolder.TextChanged += text_TextChanged;
            buttonSelectFolder.BackColor = Color.Silver;
            buttonSelectFolder.Location = new Point(176, 95);
            buttonSelectFolder.Name = "buttonSelectFolder";
            buttonSelectFolder.Size = new Size(160, 23);
            buttonSelectFolder.TabIndex = 2;
            buttonSelectFolder.Text = "Select Outlook folder...";
            buttonSelectFolder.UseVisualStyleBackColor = false;
            buttonSelectFolder.Click += buttonSelectFolder_Click;
            checkRemoveExtension.AutoSize = true;
            checkRemoveExtension.Location = new Point(88, 140);
            checkRemoveExtension.Name = "checkRemoveExtension";
            checkRemoveExtension.TabIndex = 3;
            checkRemoveExtension.Text = "Remove phone number extension (after #)";
            AutoScaleDimensions = new SizeF(6F, 13F);
            BackColor = Color.White;
            Controls.Add(labelSourceName);
            Controls.Add(textConnectionName);
            Controls.Add(labelFolder);
            Controls.Add(textFolder);
            Controls.Add(buttonSelectFolder);
            Controls.Add(checkRemoveExtension);
            Font = new Font("Tahoma", 8.25F);
            Name = "OutlookSource";
            Size = new Size(516, 295);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
