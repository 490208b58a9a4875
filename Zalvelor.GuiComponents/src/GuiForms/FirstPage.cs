/*
 * Static welcome page with a picture and two labels; it adds no behaviour, so Next, Back and Quit
 * stay enabled as the base page sets them.
 */
using System.Drawing;
using System.Windows.Forms;
using Zalvelor.GuiComponents.Properties;

namespace Zalvelor.GuiComponents.GuiForms
{
    /// <summary>
    /// Welcome page, shown first when a new source is created.
    /// </summary>
    public class FirstPage : BaseWizardPage, IFirstPage
    {
        private PictureBox pictureContacts;
        private Label labelWelcome;
        private Label labelDescription;

        public FirstPage()
            : base("Welcome to the new source wizard")
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            pictureContacts = new PictureBox();
            labelWelcome = new Label();
            labelDescription = new Label();
            ((System.ComponentModel.ISupportInitialize)pictureContacts).BeginInit();
            SuspendLayout();
            pictureContacts.Image = Resources.ImportContacts_128x128;
            pictureContacts.Location = new Point(24, 40);
            pictureContacts.Name = "pictureContacts";
            pictureContacts.Size = new Size(128, 128);
            pictureContacts.TabStop = false;
            labelWelcome.AutoSize = true;
            labelWelcome.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            labelWelcome.Location = new Point(170, 40);
            labelWelcome.Name = "labelWelcome";
            labelWelcome.Text = "Import your contacts into Skype";
            labelDescription.Font = new Font("Tahoma", 8.25F);
            labelDescription.Location = new Point(170, 70);
            labelDescription.Name = "labelDescription";
            labelDescription.Size = new Size(310, 120);
            labelDescription.Text = "This wizard creates a source of contacts: an online address book "
                + "(Vodafone 360, Zyb, MemoToo, Plaxo, Yahoo, Gmail) or an Outlook contacts folder.\n\n"
                + "The phone numbers of its contacts are then imported into Skype.\n\n"
                + "Press Next to choose the source type.";
            AutoScaleDimensions = new SizeF(6F, 13F);
            BackColor = Color.White;
            Controls.Add(pictureContacts);
            Controls.Add(labelWelcome);
            Controls.Add(labelDescription);
            Font = new Font("Tahoma", 8.25F);
            Name = "FirstPage";
            Size = new Size(516, 295);
            ((System.ComponentModel.ISupportInitialize)pictureContacts).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
