using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvelor.GuiComponents.GuiForms
{
    /// <summary>
    /// Last wizard page: how phone numbers are changed on import. The wizard fills it with the
    /// defaults or the edited source's values, and reads it on Finish.
    /// </summary>
    public class PhoneConverters : BaseWizardPage, IPhoneConverters
    {
        private readonly IShellHelper shellHelper;

        private CheckBox checkReplace;
        private TextBox textReplaceFrom;
        private Label labelReplaceWith;
        private TextBox textReplaceTo;
        private CheckBox checkAppend;
        private TextBox textAppendPrefix;
        private CheckBox checkSkipFax;
        private Label labelDescription;
        private LinkLabel linkInternational;

        public PhoneConverters(IShellHelper shellHelper)
            : base("Phone number conversion")
        {
            this.shellHelper = shellHelper;
            InitializeComponent();
            // Called once after layout because CheckedChanged does not fire for the initial
            // unchecked state; later changes to the check boxes raise it only when the value
            // actually changes.
            EnableTextBoxes();
        }

        public bool IsReplaceConverterEnabled
        {
            get { return checkReplace.Checked; }
            set { checkReplace.Checked = value; }
        }

        public string ReplaceFrom
        {
            get { return textReplaceFrom.Text; }
            set { textReplaceFrom.Text = value; }
        }

        public string ReplaceTo
        {
            get { return textReplaceTo.Text; }
            set { textReplaceTo.Text = value; }
        }

        public bool IsAppendConverterEnabled
        {
            get { return checkAppend.Checked; }
            set { checkAppend.Checked = value; }
        }

        public string AppendPrefix
        {
            get { return textAppendPrefix.Text; }
            set { textAppendPrefix.Text = value; }
        }

        public bool SkipFaxNumbers
        {
            get { return checkSkipFax.Checked; }
            set { checkSkipFax.Checked = value; }
        }

        /// <summary>
        /// Disabled boxes keep their text, and ReplaceFrom, ReplaceTo and AppendPrefix return it
        /// whether or not their check box is ticked.
        /// </summary>
        private void EnableTextBoxes()
        {
            textReplaceFrom.Enabled = checkReplace.Checked;
            textReplaceTo.Enabled = checkReplace.Checked;
            textAppendPrefix.Enabled = checkAppend.Checked;
        }

        /// <summary>
        /// Shared by both converter check boxes; each change re-applies the enabled state of all
        /// three text boxes.
        /// </summary>
        private void checkConverter_CheckedChanged(object sender, EventArgs e)
        {
            EnableTextBoxes();
        }

        private void linkInternational_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            shellHelper.OpenInternationalConvertersUrl();
        }

        private void InitializeComponent()
        {
            labelDescription = new Label();
            checkReplace = new CheckBox();
            textReplaceFrom = new TextBox();
            labelReplaceWith = new Label();
            textReplaceTo = new TextBox();
            checkAppend = new CheckBox();
            textAppendPrefix = new TextBox();
            checkSkipFax = new CheckBox();
            linkInternational = new LinkLabel();
            SuspendLayout();
            labelDescription.Location = new Point(80, 15);
            labelDescription.Name = "labelDescription";
            labelDescription.Size = new Size(420, 45);
            labelDescription.Text = "Skype needs phone numbers in international format (+<country code><number>). "
                + "Choose how the numbers of your contacts are converted.";
            checkReplace.AutoSize = true;
            checkReplace.Location = new Point(80, 70);
            checkReplace.Name = "checkReplace";
            checkReplace.TabIndex = 1;
            checkReplace.Text = "Replace leading digits";
            checkReplace.CheckedChanged += checkConverter_CheckedChanged;
            textReplaceFrom.Location = new Point(240, 68);
            textReplaceFrom.Name = "textReplaceFrom";
            textReplaceFrom.Size = new Size(60, 21);
            textReplaceFrom.TabIndex = 2;
            labelReplaceWith.AutoSize = true;
            labelReplaceWith.Location = new Point(306, 71);
            labelReplaceWith.Name = "labelReplaceWith";
            labelReplaceWith.Text = "with";
            textReplaceTo.Location = new Point(340, 68);
            textReplaceTo.Name = "textReplaceTo";
            textReplaceTo.Size = new Size(60, 21);
            textReplaceTo.TabIndex = 3;
            checkAppend.AutoSize = true;
            checkAppend.Location = new Point(80, 105);
            checkAppend.Name = "checkAppend";
            checkAppend.TabIndex = 4;
            checkAppend.Text = "Add prefix";
            checkAppend.CheckedChanged += checkConverter_CheckedChanged;
            textAppendPrefix.Location = new Point(240, 103);
            textAppendPrefix.Name = "textAppendPrefix";
            textAppendPrefix.Size = new Size(60, 21);
            textAppendPrefix.TabIndex = 5;
            checkSkipFax.AutoSize = true;
            checkSkipFax.Location = new Point(80, 140);
            checkSkipFax.Name = "checkSkipFax";
            checkSkipFax.TabIndex = 6;
            checkSkipFax.Text = "Do not import fax numbers";
            linkInternational.AutoSize = true;
            linkInternational.Location = new Point(80, 180);
            linkInternational.Name = "linkInternational";
            linkInternational.TabIndex = 7;
            linkInternational.Text = "More about international phone numbers";
            linkInternational.LinkClicked += linkInternational_LinkClicked;
            AutoScaleDimensions = new SizeF(6F, 13F);
            BackColor = Color.White;
            Controls.Add(labelDescription);
            Controls.Add(checkReplace);
            Controls.Add(textReplaceFrom);
            Controls.Add(labelReplaceWith);
            Controls.Add(textReplaceTo);
            Controls.Add(checkAppend);
            Controls.Add(textAppendPrefix);
            Controls.Add(checkSkipFax);
            Controls.Add(linkInternational);
            Font = new Font("Tahoma", 8.25F);
            Name = "PhoneConverters";
            Size = new Size(516, 295);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
