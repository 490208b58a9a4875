/*
 * A Windows Forms main window for importing contacts that works as a view: nearly every user
 * action, from buttons, links, menu items, tray-icon clicks and form lifecycle events, is handed
 * to an IMainFormController. The controller drives the window back through the properties and
 * methods of IViewMainForm. The controller is assigned through the Controller property after
 * construction, and most handlers use it unchecked, so it must be set before the form loads.
 * During an import, ImportInProgress locks source editing and starts a timer that loops the
 * progress bar, while AddLogRecord appends coloured status lines to the log.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zalvelor.GuiComponents.GuiForms;
using Zalvelor.GuiComponents.Properties;
using Zalvelor.Globals;

namespace Zalvelor.GuiComponents {
    public class MainForm : Form, IViewMainForm {

        #region Fields

        /// <summary>
        /// Owns the timer, the tray context menu and the notify icon; Dispose releases them through
        /// this container.
        /// </summary>
        private IContainer components;
        private Button btn_import;
        private PictureBox pictureBox1;
        private Panel panel1;
        private Panel panel4;
        private GroupBox groupBox1;
        private LinkLabel linkDelete;
        private LinkLabel linkEdit;
        private LinkLabel linkCreate;
        private ComboBox combo_sources;
        private Panel panel3;
        private GroupBox groupBox2;
        private ProgressBar progressBar1;
        /// <summary>
        /// Its Tick only advances the progress bar; no Interval is set, so the Windows Forms
        /// default of 100 ms applies.
        /// </summary>
        private Timer timer1;
        private Button btnCancel;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem viewLogFileToolStripMenuItem;
        private ToolStripMenuItem verboseLoggingToolStripMenuItem;
        private ToolStripMenuItem ZalvelorSiteToolStripMenuItem;
        private Panel panel2;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuItemSite;
        private LinkLabel linkPurchase;
        private RichTextBox richTextLog;
        private PictureBox pictureBox2;
        private ToolStripMenuItem chatWithSupportToolStripMenuItem;
        private ToolStripMenuItem whatsNewToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem toolStripMenuItem_LicneseKey;
        private LinkLabel linkSchedule;
        private ContextMenuStrip traybarMenu;
        private ToolStripMenuItem aboutItem;
        private ToolStripMenuItem openItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem exitItem;
        /// <summary>
        /// Tray icon whose visibility the controller toggles through NotifyIconVisible; single and
        /// double clicks are both forwarded with the mouse button.
        /// </summary>
        private NotifyIcon notifyicon;
        private ToolStripMenuItem makeImportOnlyToolStripMenuItem;

        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// Builds the controls only; no controller exists yet, so any event raised here must not
        /// reach it (see MainFormResize).
        /// </summary>
        public MainForm() {
            InitializeComponent();
        }

        #endregion Constructors and Destructors

        #region Windows Form Designer generated code

        /// <summary>
        /// Layout is suspended before the properties are set and resumed at the end, so the layout
        /// is computed once rather than after each change.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(MainForm));
            btn_import = new Button();
            pictureBox1 = new PictureBox();
            panel1 = new Panel();
            groupBox2 = new GroupBox();
            richTextLog = new RichTextBox();
            progressBar1 = new ProgressBar();
            groupBox1 = new GroupBox();
            linkDelete = new LinkLabel();
            linkEdit = new LinkLabel();
            linkCreate = new LinkLabel();
            combo_sources = new ComboBox();
            panel3 = new Panel();
            linkSchedule = new LinkLabel();
            panel4 = new Panel();
            timer1 = new Timer(components);
            btnCancel = new Button();
            menuStrip1 = new MenuStrip();
            fileToolStripMenuItem = new ToolStripMenuItem();
            exitToolStripMenuItem = new ToolStripMenuItem();
            toolsToolStripMenuItem = new ToolStripMenuItem();
            viewLogFileToolStripMenuItem = new ToolStripMenuItem();
            verboseLoggingToolStripMenuItem = new ToolStripMenuItem();
            helpToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItemSite = new ToolStripMenuItem();
            whatsNewToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            ZalvelorSiteToolStripMenuItem = new ToolStripMenuItem();
            chatWithSupportToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator2 = new ToolStripSeparator();
            toolStripMenuItem_LicneseKey = new ToolStripMenuItem();
            toolStripMenuItem1 = new ToolStripMenuItem();
            panel2 = new Panel();
            linkPurchase = new LinkLabel();
            pictureBox2 = new PictureBox();
            traybarMenu = new ContextMenuStrip(components);
            aboutItem = new ToolStripMenuItem();
            openItem = new ToolStripMenuItem();
            toolStripSeparator3 = new ToolStripSeparator();
            exitItem = new ToolStripMenuItem();
            notifyicon = new NotifyIcon(components);
            makeImportOnlyToolStripMenuItem = new ToolStripMenuItem();
            ((ISupportInitialize)pictureBox1).BeginInit();
            panel1.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox1.SuspendLayout();
            menuStrip1.SuspendLayout();
            ((ISupportInitialize)pictureBox2).BeginInit();
            traybarMenu.SuspendLayout();
            SuspendLayout();
            // 
            // btn_import
            // 
            btn_import.Anchor = AnchorStyles.Bottom;
            btn_import.BackColor = Color.Silver;
            btn_import.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            btn_import.ImageAlign = ContentAlignment.MiddleLeft;
            btn_import.Location = new Point(113, 353);
            btn_import.Name = "btn_import";
            btn_import.Size = new Size(175, 24);
            btn_import.TabIndex = 2;
            btn_import.Text = "&Import contacts into Skype";
            btn_import.UseVisualStyleBackColor = false;
            btn_import.Click += btn_import_Click;
            // 
            // pictureBox1
            // 
            pictureBox1.Anchor = AnchorStyles.Top;
            pictureBox1.Image = Resources.GetYourContacts;
            pictureBox1.Location = new Point(171, 23);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(191, 50);
            pictureBox1.TabIndex = 11;
            pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panel1.BackColor = Color.White;
            panel1.Controls.Add(groupBox2);
            panel1.Controls.Add(groupBox1);
            panel1.Controls.Add(panel3);
            panel1.Location = new Point(0, 74);
            panel1.Name = "panel1";
            panel1.Size = new Size(535, 267);
            panel1.TabIndex = 15;
            // 
            // groupBox2
            // 
            groupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            groupBox2.Controls.Add(richTextLog);
            groupBox2.Controls.Add(progressBar1);
            groupBox2.Font = new Font("Tahoma", 8.25F);
            groupBox2.Location = new Point(12, 82);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(509, 166);
            groupBox2.TabIndex = 18;
            groupBox2.TabStop = false;
            groupBox2.Text = "Import status";
            // 
            // richTextLog
            // 
            richTextLog.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            richTextLog.Location = new Point(10, 54);
            richTextLog.Name = "richTextLog";
            richTextLog.ReadOnly = true;
            richTextLog.Size = new Size(489, 96);
            richTextLog.TabIndex = 19;
            richTextLog.Text = "";
            richTextLog.LinkClicked += richTextLog_LinkClicked;
            // 
            // progressBar1
            // 
            progressBar1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            progressBar1.ForeColor = SystemColors.GradientActiveCaption;
            progressBar1.Location = new Point(10, 18);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(489, 23);
            progressBar1.TabIndex = 18;
            // 
            // groupBox1
            // 
            groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBox1.Controls.Add(linkDelete);
            groupBox1.Controls.Add(linkEdit);
            groupBox1.Controls.Add(linkCreate);
            groupBox1.Controls.Add(combo_sources);
            groupBox1.Font = new Font("Tahoma", 8.25F);
            groupBox1.Location = new Point(12, 6);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(509, 70);
            groupBox1.TabIndex = 14;
            groupBox1.TabStop = false;
            groupBox1.Text = "Import contacts from:";
            // 
            // linkDelete
            // 
            linkDelete.Anchor = AnchorStyles.None;
            linkDelete.AutoSize = true;
            linkDelete.Font = new Font("Tahoma", 8.25F);
            linkDelete.Location = new Point(323, 47);
            linkDelete.Name = "linkDelete";
            linkDelete.Size = new Size(73, 13);
            linkDelete.TabIndex = 3;
            linkDelete.TabStop = true;
            linkDelete.Text = "Delete source";
            linkDelete.LinkClicked += linkDelete_LinkClicked;
            // 
            // linkEdit
            // 
            linkEdit.Anchor = AnchorStyles.None;
            linkEdit.AutoSize = true;
            linkEdit.Font = new Font("Tahoma", 8.25F);
            linkEdit.Location = new Point(220, 47);
            linkEdit.Name = "linkEdit";
            linkEdit.Size = new Size(60, 13);
            linkEdit.TabIndex = 2;
            linkEdit.TabStop = true;
            linkEdit.Text = "Edit source";
            linkEdit.LinkClicked += linkEdit_LinkClicked;
            // 
            // linkCreate
            // 
            linkCreate.Anchor = AnchorStyles.None;
            linkCreate.AutoSize = true;
            linkCreate.Font = new Font("Tahoma", 8.25F);
            linkCreate.Location = new Point(113, 47);
            linkCreate.Name = "linkCreate";
            linkCreate.Size = new Size(63, 13);
            linkCreate.TabIndex = 1;
            linkCreate.TabStop = true;
            linkCreate.Text = "New source";
            linkCreate.LinkClicked += linkCreate_LinkClicked;
            // 
            // combo_sources
            // 
            combo_sources.Anchor = AnchorStyles.None;
            combo_sources.DropDownStyle = ComboBoxStyle.DropDownList;
            combo_sources.Font = new Font("Tahoma", 8.25F);
            combo_sources.FormattingEnabled = true;
            combo_sources.Location = new Point(124, 19);
            combo_sources.Name = "combo_sources";
            combo_sources.Size = new Size(260, 21);
            combo_sources.Sorted = true;
            combo_sources.TabIndex = 0;
            // 
            // panel3
            // 
            panel3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panel3.BackColor = Color.LightGray;
            panel3.Location = new Point(0, 0);
            panel3.Name = "panel3";
            panel3.Size = new Size(554, 1);
            panel3.TabIndex = 17;
            // 
            // linkSchedule
            // 
            linkSchedule.Anchor = AnchorStyles.None;
            linkSchedule.AutoSize = true;
            linkSchedule.Enabled = false;
            linkSchedule.Location = new Point(383, 36);
            linkSchedule.Name = "linkSchedule";
            linkSchedule.Size = new Size(138, 13);
            linkSchedule.TabIndex = 4;
            linkSchedule.TabStop = true;
            linkSchedule.Text = "Schedule imports (disabled)";
            linkSchedule.Visible = false;
            linkSchedule.LinkClicked += LinkScheduleLinkClicked;
            // 
            // panel4
            // 
            panel4.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panel4.BackColor = Color.LightGray;
            panel4.Location = new Point(0, 340);
            panel4.Name = "panel4";
            panel4.Size = new Size(554, 1);
            panel4.TabIndex = 16;
            // 
            // timer1
            // 
            timer1.Tick += timer1_Tick;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom;
            btnCancel.BackColor = Color.Silver;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Enabled = false;
            btnCancel.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            btnCancel.ImageAlign = ContentAlignment.MiddleLeft;
            btnCancel.Location = new Point(308, 353);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(112, 24);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += btnCancel_Click;
            // 
            // menuStrip1
            // 
            menuStrip1.BackgroundImageLayout = ImageLayout.None;
            menuStrip1.Items.AddRange(new ToolStripItem[] {
                fileToolStripMenuItem,
                toolsToolStripMenuItem,
                helpToolStripMenuItem});
            menuStrip1.Location = new Point(0, 0);
            menuStrip1.Name = "menuStrip1";
            menuStrip1.Size = new Size(533, 24);
            menuStrip1.TabIndex = 17;
            menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                exitToolStripMenuItem});
            fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            fileToolStripMenuItem.Size = new Size(37, 20);
            fileToolStripMenuItem.Text = "File";
            // 
            // exitToolStripMenuItem
            // 
            exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            exitToolStripMenuItem.Size = new Size(92, 22);
            exitToolStripMenuItem.Text = "Exit";
            exitToolStripMenuItem.Click += exitToolStripMenuItem_Click;
            // 
            // toolsToolStripMenuItem
            // 
            toolsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                viewLogFileToolStripMenuItem,
                verboseLoggingToolStripMenuItem,
                makeImportOnlyToolStripMenuItem});
            toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            toolsToolStripMenuItem.Size = new Size(48, 20);
            toolsToolStripMenuItem.Text = "Tools";
            // 
            // viewLogFileToolStripMenuItem
            // 
            viewLogFileToolStripMenuItem.Name = "viewLogFileToolStripMenuItem";
            viewLogFileToolStripMenuItem.Size = new Size(197, 22);
            viewLogFileToolStripMenuItem.Text = "View log";
            viewLogFileToolStripMenuItem.Click += viewLogFileToolStripMenuItem_Click;
            // 
            // verboseLoggingToolStripMenuItem
            // 
            verboseLoggingToolStripMenuItem.CheckOnClick = true;
            verboseLoggingToolStripMenuItem.Name = "verboseLoggingToolStripMenuItem";
            verboseLoggingToolStripMenuItem.Size = new Size(197, 22);
            verboseLoggingToolStripMenuItem.Text = "Enable verbose logging";
            verboseLoggingToolStripMenuItem.Click += verboseLoggingToolStripMenuItem_Click;
            // 
            // helpToolStripMenuItem
            // 
            helpToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
            helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                toolStripMenuItemSite,
                whatsNewToolStripMenuItem,
                toolStripSeparator1,
                ZalvelorSiteToolStripMenuItem,
                chatWithSupportToolStripMenuItem,
                toolStripSeparator2,
                toolStripMenuItem_LicneseKey,
                toolStripMenuItem1});
            helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            helpToolStripMenuItem.Size = new Size(44, 20);
            helpToolStripMenuItem.Text = "Help";
            helpToolStripMenuItem.TextImageRelation = TextImageRelation.ImageAboveText;
            // 
            // toolStripMenuItemSite
            // 
            toolStripMenuItemSite.Name = "toolStripMenuItemSite";
            toolStripMenuItemSite.Size = new Size(205, 22);
            toolStripMenuItemSite.Text = "Introduction";
            toolStripMenuItemSite.Click += toolStripMenuItemSite_Click;
            // 
            // whatsNewToolStripMenuItem
            // 
            whatsNewToolStripMenuItem.Name = "whatsNewToolStripMenuItem";
            whatsNewToolStripMenuItem.Size = new Size(205, 22);
            whatsNewToolStripMenuItem.Text = "What's new";
            whatsNewToolStripMenuItem.Click += whatsNewToolStripMenuItem_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(202, 6);
            // 
            // ZalvelorSiteToolStripMenuItem
            // 
            ZalvelorSiteToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
            ZalvelorSiteToolStripMenuItem.Name = "ZalvelorSiteToolStripMenuItem";
            ZalvelorSiteToolStripMenuItem.Size = new Size(205, 22);
            ZalvelorSiteToolStripMenuItem.Text = "Zalvelor online support";
            ZalvelorSiteToolStripMenuItem.Click += zalvelorSiteToolStripMenuItem_Click;
            // 
            // chatWithSupportToolStripMenuItem
            // 
            chatWithSupportToolStripMenuItem.Name = "chatWithSupportToolStripMenuItem";
            chatWithSupportToolStripMenuItem.Size = new Size(205, 22);
            chatWithSupportToolStripMenuItem.Text = "Chat with Zalvelor support";
            chatWithSupportToolStripMenuItem.Click += chatWithSupportToolStripMenuItem_Click;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(202, 6);
            // 
            // toolStripMenuItem_LicneseKey
            // 
            toolStripMenuItem_LicneseKey.Name = "toolStripMenuItem_LicneseKey";
            toolStripMenuItem_LicneseKey.Size = new Size(205, 22);
            toolStripMenuItem_LicneseKey.Text = "License key";
            toolStripMenuItem_LicneseKey.Click += toolStripMenuItem_LicneseKey_Click;
            // 
            // toolStripMenuItem1
            // 
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            toolStripMenuItem1.Size = new Size(205, 22);
            toolStripMenuItem1.Text = "About";
            toolStripMenuItem1.Click += toolStripMenuItem1_Click;
            // 
            // panel2
            // 
            panel2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panel2.BackColor = Color.LightGray;
            panel2.Location = new Point(0, 23);
            panel2.Name = "panel2";
            panel2.Size = new Size(554, 1);
            panel2.TabIndex = 18;
            // 
            // linkPurchase
            // 
            linkPurchase.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            linkPurchase.AutoSize = true;
            linkPurchase.Location = new Point(459, 58);
            linkPurchase.Name = "linkPurchase";
            linkPurchase.Size = new Size(62, 13);
            linkPurchase.TabIndex = 19;
            linkPurchase.TabStop = true;
            linkPurchase.Text = "How to buy";
            linkPurchase.LinkClicked += linkPurchase_LinkClicked;
            // 
            // pictureBox2
            // 
            pictureBox2.Image = Resources.ImportContacts_48x48;
            pictureBox2.Location = new Point(12, 25);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new Size(54, 49);
            pictureBox2.TabIndex = 20;
            pictureBox2.TabStop = false;
            // 
            // traybarMenu
            // 
            traybarMenu.Items.AddRange(new ToolStripItem[] {
                aboutItem,
                openItem,
                toolStripSeparator3,
                exitItem});
            traybarMenu.Name = "traybarMenu";
            traybarMenu.Size = new Size(141, 76);
            // 
            // aboutItem
            // 
            aboutItem.Name = "aboutItem";
            aboutItem.Size = new Size(140, 22);
            aboutItem.Text = "Introduction";
            aboutItem.Click += AboutItemClick;
            // 
            // openItem
            // 
            openItem.Name = "openItem";
            openItem.Size = new Size(140, 22);
            openItem.Text = "Open";
            openItem.Click += OpenItemClick;
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new Size(137, 6);
            // 
            // exitItem
            // 
            exitItem.Name = "exitItem";
            exitItem.Size = new Size(140, 22);
            exitItem.Text = "Exit";
            exitItem.Click += ExitItemClick;
            // 
            // notifyicon
            // 
            notifyicon.ContextMenuStrip = traybarMenu;
            notifyicon.Icon = (Icon)resources.GetObject("notifyicon.Icon");
            notifyicon.Text = "Zalvelor";
            notifyicon.MouseClick += NotifyIconMouseClick;
            notifyicon.MouseDoubleClick += NotifyIconMouseDoubleClick;
            // 
            // makeImportOnlyToolStripMenuItem
            // 
            makeImportOnlyToolStripMenuItem.CheckOnClick = true;
            makeImportOnlyToolStripMenuItem.Name = "makeImportOnlyToolStripMenuItem";
            makeImportOnlyToolStripMenuItem.Size = new Size(197, 22);
            makeImportOnlyToolStripMenuItem.Text = "Perform import only";
            makeImportOnlyToolStripMenuItem.Click += performImportOnlyToolStripMenuItem_Click;
            // 
            // MainForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(236, 236, 236);
            ClientSize = new Size(533, 390);
            Controls.Add(linkSchedule);
            Controls.Add(pictureBox2);
            Controls.Add(linkPurchase);
            Controls.Add(btnCancel);
            Controls.Add(btn_import);
            Controls.Add(panel2);
            Controls.Add(panel4);
            Controls.Add(panel1);
            Controls.Add(pictureBox1);
            Controls.Add(menuStrip1);
            Font = new Font("Tahoma", 8.25F);
            Icon = (Icon)resources.GetObject("$this.Icon");
            MainMenuStrip = menuStrip1;
            MaximizeBox = false;
            Name = "MainForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Zalvelor";
            Load += MainForm_Load;
            Shown += MainFormShown;
            FormClosed += MainForm_FormClosed;
            FormClosing += MainForm_FormClosing;
            Resize += MainFormResize;
            ((ISupportInitialize)pictureBox1).EndInit();
            panel1.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            ((ISupportInitialize)pictureBox2).EndInit();
            traybarMenu.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Windows Form Designer generated code

        #region Public methods

        public void AddLogRecord(SyncReportProgress syncReportProgress) {
            var s = string.Empty;

            // The separator is added only when the log already has text, so the first record gets
            // no leading empty line.
            if (!string.IsNullOrEmpty(richTextLog.Text)) {
                s = Environment.NewLine;
            }

            s += syncReportProgress.Message;

            richTextLog.AppendText(s);

            // RichTextBox stores each line break as a single "\n", whatever Environment.NewLine is,
            // so the record is measured by its message alone. For example, with the text "ab" and
            // the message "cd", the text becomes "ab\ncd" and the start index is 5 - 2 = 3, the
            // "c"; into an empty log it is 0. Only the new record gets the colour.
            richTextLog.Select(richTextLog.Text.Length - syncReportProgress.Message.Length, richTextLog.Text.Length);
            // Only the selection from the previous line is coloured, so earlier records keep their
            // own colours.
            richTextLog.SelectionColor = syncReportProgress.Color;

            // Collapses the selection to a caret at the end; the length is clipped to the text,
            // and ScrollToCaret then brings the newest record into view.
            richTextLog.Select(richTextLog.Text.Length, richTextLog.Text.Length);

            richTextLog.ScrollToCaret();
        }

        public System.Drawing.Rectangle GetScreenWorkingArea() {
            // Returns the working area, without the taskbar, of the display that holds the largest
            // part of this form.
            return Screen.GetWorkingArea(this);
        }

        /// <summary>
        /// Passing true starts the looping bar from Minimum, disables the import and source
        /// controls and enables Cancel. Passing false stops the timer and leaves the bar full at
        /// Maximum.
        /// </summary>
        public void ImportInProgress(bool isInProgress) {
            timer1.Enabled = isInProgress;
            progressBar1.Value = isInProgress ? progressBar1.Minimum : progressBar1.Maximum;
            btn_import.Enabled = !isInProgress;
            btnCancel.Enabled = isInProgress;
            combo_sources.Enabled = !isInProgress;
            linkCreate.Enabled = !isInProgress;
            linkEdit.Enabled = !isInProgress;
            linkDelete.Enabled = !isInProgress;

            // The log is cleared when an import starts, so records added before the call to
            // ImportInProgress(true) are lost.
            if (isInProgress) {
                richTextLog.Clear();
            }
        }

        public void ShowContextStripMenu() {
            notifyicon.ContextMenuStrip.Show();
        }

        #endregion Public methods

        #region Protected methods

        /// <summary>
        /// Frees the container's components first, then lets the base Form release its controls and
        /// handle.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Protected methods

        #region Private methods

        private void btnCancel_Click(object sender, EventArgs e) {
            controller.CancelImport();
        }

        private void btn_import_Click(object sender, EventArgs e) {
            // With DropDownList style the text is the selected source name, or an empty string
            // when nothing is selected.
            controller.StartImport(combo_sources.Text);
        }

        private void chatWithSupportToolStripMenuItem_Click(object sender, EventArgs e) {
            controller.OpenChatWithSupport();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e) {
            Close();
        }

        private void linkCreate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            // A null name asks for a new connection; the edit link passes the selected name
            // instead.
            controller.CreateOrEditConnection(null);
        }

        private void linkDelete_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            controller.DeleteConnection(combo_sources.Text);
        }

        private void linkEdit_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            controller.CreateOrEditConnection(combo_sources.Text);
        }

        private void linkPurchase_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            controller.OpenHowToBuy();
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e) {
            controller.FormClosed();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e) {
            // The close is cancelled whenever the controller returns false; the reason is passed
            // so that the decision can depend on it.
            e.Cancel = !controller.CanClose(e.CloseReason);
        }

        private void MainForm_Load(object sender, EventArgs e) {
            // Load fires once, before the form is first shown, so the controller must already be
            // assigned here.
            controller.Init();
        }

        private void richTextLog_LinkClicked(object sender, LinkClickedEventArgs e) {
            controller.OpenUrl(e.LinkText);
        }

        private void zalvelorSiteToolStripMenuItem_Click(object sender, EventArgs e) {
            controller.ShowHelp();
        }

        /// <summary>
        /// Wraps to 0 on reaching Maximum, so the bar cycles for as long as the timer runs. With
        /// the default range of 0 to 100 and a 100 ms tick, one cycle takes about 10 s.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e) {
            progressBar1.Increment(1);
            if (progressBar1.Value == progressBar1.Maximum) {
                progressBar1.Value = 0;
            }
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e) {
            controller.OpenAboutWindow();
        }

        private void toolStripMenuItem_LicneseKey_Click(object sender, EventArgs e) {
            controller.OpenLicenseKeyWindow();
        }

        private void toolStripMenuItemSite_Click(object sender, EventArgs e) {
            controller.OpenSite();
        }

        private void verboseLoggingToolStripMenuItem_Click(object sender, EventArgs e) {
            // CheckOnClick flips Checked before Click is raised, so the new state is what is
            // passed on.
            var menuItem = (ToolStripMenuItem)sender;

            controller.VerboseLogging(menuItem.Checked);
        }

        private void performImportOnlyToolStripMenuItem_Click(object sender, EventArgs e) {
            var menuItem = (ToolStripMenuItem)sender;

            controller.SettingChangedMakeImportOnly(menuItem.Checked);
        }

        private void viewLogFileToolStripMenuItem_Click(object sender, EventArgs e) {
            controller.ShowLog();
        }

        private void whatsNewToolStripMenuItem_Click(object sender, EventArgs e) {
            controller.OpenWhatsNew();
        }

        private void LinkScheduleLinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            controller.OpenScheduleDialog();
        }

        private void AboutItemClick(object sender, EventArgs e) {
            // This tray item is labelled "Introduction" and does the same as Help > Introduction.
            controller.OpenSite();
        }

        private void OpenItemClick(object sender, EventArgs e) {
            // One item serves both hiding and restoring; the controller can relabel it through
            // TrayBarMenuOpenItemText.
            controller.HideOrRestoreInTray();
        }

        private void ExitItemClick(object sender, EventArgs e) {
            controller.ExplicitExit();
        }

        private void MainFormResize(object sender, EventArgs e) {
            // Mono may rescale the form inside InitializeComponent, before a controller is set.
            if (controller != null)
                controller.ResizeEvent();
        }

        private void NotifyIconMouseDoubleClick(object sender, MouseEventArgs e) {
            // The button is passed so that the controller can tell left clicks from right clicks.
            controller.NotifyIconMouseDoubleClicked(e.Button);
        }

        private void NotifyIconMouseClick(object sender, MouseEventArgs e) {
            controller.NotifyIconMouseClicked(e.Button);
        }

        private void MainFormShown(object sender, EventArgs e) {
            // Mono raises Shown again when the form is shown while this handler still runs (What's new open).
            Shown -= MainFormShown;
            // Because the handler unsubscribes first, this runs only on the first Shown.
            controller.WindowTheFirstTimeShown();
        }

        #endregion Private methods

        #region Public Properties

        public bool MenuItemLicenseKeyVisible {
            get { return toolStripMenuItem_LicneseKey.Visible; }
            set { toolStripMenuItem_LicneseKey.Visible = value; }
        }

        public bool PurchasedLinkVisible {
            get { return linkPurchase.Visible; }
            set { linkPurchase.Visible = value; }
        }

        public int ComboSourcesSelectedIndex {
            get { return combo_sources.SelectedIndex; }
            // A value of -1 clears the selection; other values outside the item range throw
            // ArgumentOutOfRangeException.
            set { combo_sources.SelectedIndex = value; }
        }

        public bool LinkEditEnabled {
            set { linkEdit.Enabled = value; }
        }

        public bool LinkDeleteEnabled {
            set { linkDelete.Enabled = value; }
        }

        public bool ButtonImportEnabled {
            set { btn_import.Enabled = value; }
        }

        public System.Collections.IList SourceCollection {
            // Returns the live item list. Since the combo box is sorted, added items take their
            // sorted place, so indices can shift after an add.
            get { return combo_sources.Items; }
        }

        public int SourceComboBoxFindString(string parameter) {
            // Case-insensitive prefix match that returns the first matching index, or -1 when
            // there is none.
            return combo_sources.FindString(parameter);
        }

        public string ScheduledLinkText {
            get { return linkSchedule.Text; }
            set { linkSchedule.Text = value; }
        }

        /// <summary>
        /// Must be assigned before the form loads; most handlers call through this field without a
        /// null check.
        /// </summary>
        public IMainFormController Controller {
            get { return controller; }
            set { controller = value; }
        }

        public bool NotifyIconVisible {
            get { return notifyicon.Visible; }
            set { notifyicon.Visible = value; }
        }

        /// <summary>
        /// Text of "Open" button in the notification area (tray bar) menu. 
        /// </summary>
        public string TrayBarMenuOpenItemText {
            get { return openItem.Text; }
            set { openItem.Text = value; }
        }

        public bool MakeImportOnly {
            // Setting Checked from code does not raise Click, so the controller is not notified of
            // this change.
            get { return makeImportOnlyToolStripMenuItem.Checked; }
            set { makeImportOnlyToolStripMenuItem.Checked = value; }
        }

        #endregion Public Properties

        #region Private Fields

        private IMainFormController controller;

        #endregion

        #region IViewBase

        /// <summary>
        /// The IViewBase and IBaseControl members below forward to the matching Form members, so
        /// the controller can drive the window through the interfaces alone.
        /// </summary>
        Size IViewBase.Size {
            get { return this.Size; }
            set { this.Size = value; }
        }

        Point IViewBase.Location {
            get { return this.Location; }
            set { this.Location = value; }
        }

        void IViewBase.Close() {
            this.Close();
        }

        DialogResult IViewBase.ShowDialog() {
            // Blocks until the form closes, then returns the form's DialogResult.
            return this.ShowDialog();                        
        }

        FormWindowState IViewBase.WindowState {
            get { return this.WindowState; }
            set { this.WindowState = value; }
        }

        bool IViewBase.ShowInTaskbar {
            get { return this.ShowInTaskbar; }
            set { this.ShowInTaskbar = value; }
        }

        bool IViewBase.Visible {
            get { return this.Visible; }
            set { this.Visible = value; }
        }

        FormStartPosition IViewBase.StartPosition {
            get { return this.StartPosition; }
            set { this.StartPosition = value; }
        }

        void IViewBase.Activate() {
            this.Activate();
        }

        DialogResult IViewBase.DialogResult {
            get { return this.DialogResult; }
            set { this.DialogResult = value; }
        }

        void IBaseControl.Show() {
            this.Show();
        }

        void IBaseControl.Hide() {
            this.Hide();
        }

        #endregion


    }
}
