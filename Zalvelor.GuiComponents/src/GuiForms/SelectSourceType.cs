using System.Drawing;
using System.Windows.Forms;

namespace Zalvelor.GuiComponents.GuiForms
{
    /// <summary>
    /// Page where the source type of a new source is chosen; each radio button carries its
    /// SourceType in Tag.
    /// </summary>
    public class SelectSourceType : BaseWizardPage, ISelectSourceType
    {
        private readonly ISettingsHelper settingsHelper;
        private readonly IShellHelper shellHelper;

        public SelectSourceType(ISettingsHelper settingsHelper, IShellHelper shellHelper)
            : base("Select the source of your contacts")
        {
            this.settingsHelper = settingsHelper;
            this.shellHelper = shellHelper;
            InitializeComponent();
        }

        /// <summary>
        /// The checked type; Vodafone 360, the wizard's default type, is checked at start.
        /// </summary>
        public SourceType GetSourceType()
        {
            // Controls is searched in the order items were added. Only radio buttons are looked
            // at, so the label and links are skipped.
            foreach (Control control in Controls)
            {
                RadioButton radio = control as RadioButton;
                if (radio != null && radio.Checked)
                {
                    // Every RadioButton on this page must carry a SourceType in Tag, or this
                    // unboxing cast throws.
                    return (SourceType)radio.Tag;
                }
            }
            // Reached only when no radio is checked.
            return SourceType.Vodafone360;
        }

        private void linkAboutVodafone360_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            shellHelper.OpenUrl(settingsHelper.AboutVodafone360AbsoluteUrl);
        }

        private void linkAboutMemoToo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            shellHelper.OpenUrl(settingsHelper.AboutMemoTooAbsoluteUrl);
        }

        private RadioButton CreateRadio(string name, string text, SourceType sourceType, int top)
        {
            RadioButton radio = new RadioButton();
            radio.AutoSize = true;
            radio.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            radio.Location = new Point(80, top);
            radio.Name = name;
            radio.Tag = sourceType;
            // The row position doubles as the tab order, so Tab moves down the list: 50, 78, 106
            // and so on.
            radio.TabIndex = top;
            radio.Text = text;
            radio.UseVisualStyleBackColor = true;
            Controls.Add(radio);
            return radio;
        }

        private void CreateLink(string name, string text, int top, LinkLabelLinkClickedEventHandler handler)
        {
            LinkLabel link = new LinkLabel();
            link.AutoSize = true;
            // The 2-pixel offset lines the link up with the radio in the same row.
            link.Location = new Point(300, top + 2);
            link.Name = name;
            link.Text = text;
            link.LinkClicked += handler;
            Controls.Add(link);
        }

        /// <summary>
        /// Rows are 28 pixels apart, starting at 50. Each link reuses the top of the radio it
        /// describes.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            Label labelSelect = new Label();
            labelSelect.AutoSize = true;
            labelSelect.Location = new Point(80, 20);
            labelSelect.Name = "labelSelect";
            labelSelect.Text = "Import contacts from:";
            Controls.Add(labelSelect);
            CreateRadio("radioVodafone360", "Vodafone 360", SourceType.Vodafone360, 50).Checked = true;
            CreateRadio("radioMemoToo", "MemoToo", SourceType.MemoToo, 78);
            CreateRadio("radioPlaxo", "Plaxo", SourceType.Plaxo, 106);
            CreateRadio("radioYahoo", "Yahoo", SourceType.Yahoo, 134);
            CreateRadio("radioGmail", "Gmail", SourceType.Gmail, 162);
            CreateRadio("radioOutlook", "Microsoft Outlook", SourceType.Outlook, 190);
            CreateRadio("radioZyb", "Zyb (replaced by Vodafone 360)", SourceType.Zyb, 218);
            CreateLink("linkAboutVodafone360", "About Vodafone 360", 50, linkAboutVodafone360_LinkClicked);
            CreateLink("linkAboutMemoToo", "About MemoToo", 78, linkAboutMemoToo_LinkClicked);
            AutoScaleDimensions = new SizeF(6F, 13F);
            BackColor = Color.White;
            Font = new Font("Tahoma", 8.25F);
            Name = "SelectSourceType";
            Size = new Size(516, 295);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
