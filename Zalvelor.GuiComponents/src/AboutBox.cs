/*
 * Builds a small fixed-size dialog entirely in code: a label that shows product name, version and
 * licence name on three lines, and an OK button. The form cannot be resized, minimised or
 * maximised.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zalvelor.GuiComponents
{
    /// <summary>
    /// Shows the product, its version and the licence it runs under.
    /// </summary>
    public class AboutBox : Form
    {
        public AboutBox(IGuiHelper guiHelper)
        {
            var labelText = new Label
            {
                Location = new Point(12, 12),
                Size = new Size(290, 60),
                Name = "labelText",
                Text = guiHelper.ProductName + "\nVersion " + guiHelper.Version + "\n" + guiHelper.LicenseName
            };
            // DialogResult OK lets this button close the form when it is shown with ShowDialog.
            var buttonOk = new Button { Location = new Point(227, 80), Text = "OK", DialogResult = DialogResult.OK };
            Controls.Add(labelText);
            Controls.Add(buttonOk);
            // Makes Enter close the dialog as well.
            AcceptButton = buttonOk;
            ClientSize = new Size(314, 115);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            // Centres on the owner form when one is given.
            StartPosition = FormStartPosition.CenterParent;
            Text = "About " + guiHelper.ProductName;
        }
    }
}
