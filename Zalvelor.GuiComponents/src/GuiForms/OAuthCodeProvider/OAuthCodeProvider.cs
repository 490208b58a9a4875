/*
 * Builds a new modal dialog for each call, showing the authorisation URL in a read-only box so it
 * can be copied, and a box for the pasted code. OK returns the trimmed text, which may be empty;
 * Cancel returns null.
 */
using System.Drawing;
using System.Windows.Forms;
using Zalvelor.Enablers.Gmail;

namespace Zalvelor.GuiComponents.GuiForms.OAuthCodeProvider
{
    /// <summary>
    /// Shows the authorisation URL and takes the code the user pastes from the sign-in page. The
    /// caller runs it on the UI thread through the SyncContext its settings carry.
    /// </summary>
    public class OAuthCodeProvider : IOAuth2CodeProvider
    {
        public string GetCode(string authorisationUrl)
        {
            // The using block disposes the form and its controls once the answer has been read.
            using (var form = new Form())
            {
                // The three-word pieces of text are laid out at fixed positions inside a
                // fixed-size dialog.
                var labelUrl = new Label { Location = new Point(12, 12), AutoSize = true, Text = "Sign in at this address, then paste the code it shows:" };
                var textUrl = new TextBox { Location = new Point(12, 32), Width = 400, ReadOnly = true, Text = authorisationUrl };
                var textCode = new TextBox { Location = new Point(12, 62), Width = 400 };
                var buttonOk = new Button { Location = new Point(256, 94), Text = "OK", DialogResult = DialogResult.OK };
                var buttonCancel = new Button { Location = new Point(337, 94), Text = "Cancel", DialogResult = DialogResult.Cancel };
                form.Controls.AddRange(new Control[] { labelUrl, textUrl, textCode, buttonOk, buttonCancel });
                form.AcceptButton = buttonOk;
                form.CancelButton = buttonCancel;
                form.ClientSize = new Size(424, 129);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.Text = "Sign in";
                // Closing the window with its close box also gives Cancel and so null; trimming
                // drops spaces or line breaks picked up when the code was copied.
                return form.ShowDialog() == DialogResult.OK ? textCode.Text.Trim() : null;
            }
        }
    }
}
