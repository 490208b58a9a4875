/*
 * Hosts a fixed-size wizard dialog. The constructor places every supplied page, hidden and docked,
 * inside a white page area, framed by a header, divider lines and Back/Next buttons. The form
 * makes no decisions of its own: Load, Back, Next and the Help link are forwarded to the
 * IWizardController held in Controller. That controller answers through PageChanged with a
 * RefreshProperties describing the current page. Controller must be assigned before the form
 * loads, and the IViewBase and IBaseControl members map directly onto the inherited Form members.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zalvelor.GuiComponents.Properties;
using Zalvelor.GuiComponents.GuiForms;

namespace Zalvelor.GuiComponents
{
    public class NewSourceWizard : Form, INewSourceWizardView
    {
        private const string NextButtonText = "Next >";
        private const string FinishButtonText = "Finish";
        private const string BachButtonText = "< Back";

        private readonly System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Button buttonBack;
        private System.Windows.Forms.Panel panelPages;
        private System.Windows.Forms.PictureBox imgTitle;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.LinkLabel linkHelp;
        private System.Windows.Forms.Label lblTitle;

        /// <summary>
        /// Null until the Controller setter runs, yet the Load, Back, Next and Help handlers all
        /// dereference it.
        /// </summary>
        private IWizardController controller;

        /// <summary>
        /// Pages in the order given to the constructor; WizardPages hands out this same array.
        /// </summary>
        private readonly IBaseWizardPage[] wizardPages;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Next is the AcceptButton, so pressing Enter runs buttonNext_Click and thus
        /// controller.NextStep, just like a click.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewSourceWizard));
            this.panel2 = new System.Windows.Forms.Panel();
            this.buttonBack = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.panelPages = new System.Windows.Forms.Panel();
            this.imgTitle = new System.Windows.Forms.PictureBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.linkHelp = new System.Windows.Forms.LinkLabel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgTitle)).BeginInit();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.buttonBack);
            this.panel2.Controls.Add(this.buttonNext);
            this.panel2.Location = new System.Drawing.Point(24, 359);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(467, 32);
            this.panel2.TabIndex = 2;
            // 
            // buttonBack
            // 
            this.buttonBack.BackColor = System.Drawing.Color.Silver;
            this.buttonBack.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.buttonBack.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonBack.Location = new System.Drawing.Point(3, 3);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Size = new System.Drawing.Size(78, 23);
            this.buttonBack.TabIndex = 800;
            this.buttonBack.UseVisualStyleBackColor = false;
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            // 
            // buttonNext
            // 
            this.buttonNext.BackColor = System.Drawing.Color.Silver;
            this.buttonNext.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.buttonNext.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonNext.Location = new System.Drawing.Point(386, 3);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(78, 23);
            this.buttonNext.TabIndex = 700;
            this.buttonNext.UseVisualStyleBackColor = false;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // panelPages
            // 
            this.panelPages.BackColor = System.Drawing.Color.White;
            this.panelPages.Location = new System.Drawing.Point(0, 55);
            this.panelPages.Name = "panelPages";
            this.panelPages.Size = new System.Drawing.Size(516, 295);
            this.panelPages.TabIndex = 0;
            // 
            // imgTitle
            // 
            this.imgTitle.BackColor = System.Drawing.Color.Transparent;
            this.imgTitle.ErrorImage = null;
            this.imgTitle.Image = global::Zalvelor.GuiComponents.Properties.Resources.ImportContacts_48x48;
            this.imgTitle.Location = new System.Drawing.Point(22, 4);
            this.imgTitle.Name = "imgTitle";
            this.imgTitle.Size = new System.Drawing.Size(54, 50);
            this.imgTitle.TabIndex = 5;
            this.imgTitle.TabStop = false;
            this.imgTitle.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.LightGray;
            this.panel4.Location = new System.Drawing.Point(0, 349);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(526, 1);
            this.panel4.TabIndex = 6;
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.LightGray;
            this.panel5.Location = new System.Drawing.Point(0, 54);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(526, 1);
            this.panel5.TabIndex = 7;
            // 
            // linkHelp
            // 
            this.linkHelp.AutoSize = true;
            this.linkHelp.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.linkHelp.Location = new System.Drawing.Point(480, 38);
            this.linkHelp.Name = "linkHelp";
            this.linkHelp.Size = new System.Drawing.Size(28, 13);
            this.linkHelp.TabIndex = 999;
            this.linkHelp.TabStop = true;
            this.linkHelp.Text = "Help";
            this.linkHelp.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.linkHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkHelp_LinkClicked);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblTitle.Location = new System.Drawing.Point(95, 20);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(64, 14);
            this.lblTitle.TabIndex = 16;
            this.lblTitle.Text = "Title here";
            this.lblTitle.Click += new System.EventHandler(this.labelDescription_Click);
            // 
            // NewSourceWizard
            // 
            this.AcceptButton = this.buttonNext;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(236)))), ((int)(((byte)(236)))));
            this.ClientSize = new System.Drawing.Size(514, 398);
            this.Controls.Add(this.imgTitle);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.linkHelp);
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panelPages);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "NewSourceWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NewSourceWizard_FormClosing);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imgTitle)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// InitializeComponent must run before SetUpWizardPages, because the pages are added to
        /// panelPages, which InitializeComponent creates.
        /// </summary>
        public NewSourceWizard(IBaseWizardPage[] wizardPages)
        {
            this.wizardPages = wizardPages;

            InitializeComponent();
            SetUpWizardPages();

            // Hack in order to change icon in taskbar
            ShowIcon = true;
        }

        private void SetUpWizardPages()
        {
            foreach (IBaseWizardPage page in wizardPages)
            {
                // The cast throws InvalidCastException for a page that is not a Control, so every
                // page passed in has to be one.
                Control control = (Control) page;
                panelPages.Controls.Add(control);

                // Pages start hidden; only the controller's Show call on the current page makes
                // one visible.
                control.Hide();
                control.Dock = DockStyle.Fill;
                control.Location = new Point(212, 123);
            }
        }

        private void buttonBack_Click(object sender, EventArgs e)
        {
            controller.ShowPrevious();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            controller.Init();
        }

        private void buttonNext_Click(object sender, EventArgs e)
        {
            controller.NextStep();
        }

        /// <summary>
        /// Texts are reset first because only the last page changes Next to Finish; going Back from
        /// the last page to an earlier one therefore turns Finish into Next &gt; again.
        /// </summary>
        public void PageChanged(RefreshProperties props)
        {
            SetDefaultButtonTexts();

            // On the first page Back is hidden rather than only disabled.
            buttonBack.Visible = !props.IsFirst;

            if(props.IsLast)
            {
                buttonNext.Text = FinishButtonText;
            }

            // Enabled states come straight from the page, so a page can block Next until its input
            // is complete.
            buttonNext.Enabled = props.IsNextEnabled;
            buttonBack.Enabled = props.IsBackEnabled;

            lblTitle.Text = props.Title;
            // Each page decides whether the header image is shown.
            imgTitle.Visible = props.IsImageVisible;
        }

        private void SetDefaultButtonTexts()
        {
            buttonNext.Text = NextButtonText;
            buttonBack.Text = BachButtonText;
        }

        private void linkHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            controller.OpenWizardHelp();
        }

        private void NewSourceWizard_FormClosing(object sender, FormClosingEventArgs e){}

        private void pictureBox1_Click(object sender, EventArgs e){}

        public IWizardController Controller
        {
            get { return controller; }
            set { controller = value; }
        }

        private void labelDescription_Click(object sender, EventArgs e){}

        /// <summary>
        /// An array exposed as ICollection is fixed-size, so Add or Remove on it throws
        /// NotSupportedException.
        /// </summary>
        public ICollection<IBaseWizardPage> WizardPages
        {
            get{ return wizardPages; }
        }
       
        #region IViewBase implementation

        /// <summary>
        /// Explicit implementations let the controller move, size and show the form through the
        /// interface alone, without a Form reference.
        /// </summary>
        Size IViewBase.Size
        {
            get { return this.Size; }
            set { this.Size = value; }
        }

        Point IViewBase.Location
        {
            get { return this.Location; }
            set { this.Location = value; }
        }

        void IViewBase.Close()
        {
            this.Close();
        }

        System.Windows.Forms.DialogResult IViewBase.ShowDialog()
        {
            return this.ShowDialog();
        }

        FormWindowState IViewBase.WindowState
        {
            get { return this.WindowState; }
            set { this.WindowState = value; }
        }

        bool IViewBase.ShowInTaskbar
        {
            get { return this.ShowInTaskbar; }
            set { this.ShowInTaskbar = value; }
        }

        bool IViewBase.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }

        FormStartPosition IViewBase.StartPosition
        {
            get { return this.StartPosition;}
            set { this.StartPosition = value; }
        }

        /// <summary>
        /// Brings this form to the foreground; the controller calls it when a page asks for the
        /// window to be activated.
        /// </summary>
        void IViewBase.Activate()
        {
            base.Activate();
        }

        System.Windows.Forms.DialogResult IViewBase.DialogResult
        {
            get { return this.DialogResult; }
            set { this.DialogResult = value; }
        }

        void IBaseControl.Show()
        {
            base.Show();
        }

        void IBaseControl.Hide()
        {
            base.Hide();
        }
        
        #endregion
    }
}
