/*
 * Shows the release notes for the running version in a read-only rich text box, reading them from
 * an RTF resource embedded in this assembly when the form loads. The load handler titles the
 * window with the version from guiHelper; any failure there is logged, clears the show-next-time
 * box and closes the form, so ShowNextTime then returns false. Clicked links open through
 * shellHelper, and the explicit IViewBase and IBaseControl members forward interface calls to the
 * inherited Form members.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using Zalvelor.Globals;
using Size = System.Drawing.Size;
using Point = System.Drawing.Point;
using System.Diagnostics.CodeAnalysis;

namespace Zalvelor.GuiComponents.GuiForms {

    public partial class WhatsNew : Form, IWhatsNew {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IShellHelper shellHelper;
        private readonly IGuiHelper guiHelper;

        public WhatsNew(IShellHelper shellHelper, IGuiHelper guiHelper) {
            this.guiHelper = guiHelper;
            this.shellHelper = shellHelper;
            InitializeComponent();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void WhatsNew_Load(object sender, EventArgs e) {
            try {
                // Fixing the loaded size as the minimum lets the user enlarge the window but not
                // shrink it below its designed layout.
                this.MinimumSize = this.Size;
                this.Text = "What's new in Zalvelor " + guiHelper.Version;

                richWhatsNew.Rtf =
                    GetFromResources("Zalvelor.GuiComponents.GuiForms.WhatsNew.WhatsNew.rtf");
            }
            catch (Exception ex) {
                log.Error("Error retrieving from Resources. Tried: Zalvelor.GuiComponents.GuiForms.WhatsNew.WhatsNew.rtf", ex);
                checkShowNextTime.Checked = false;
                Close();
            }
        }

        public bool ShowNextTime {
            get {
                return checkShowNextTime.Checked;
            }
        }

        /// <summary>
        /// The name must match the manifest resource name exactly; GetManifestResourceStream yields
        /// null for an unknown name, which is turned into an exception so that WhatsNew_Load falls
        /// into its catch block.
        /// </summary>
        private static string GetFromResources(string resourceName) {
            var assembly = Assembly.GetExecutingAssembly();
            using (var stm = assembly.GetManifestResourceStream(resourceName)) {
                if (stm == null) {
                    throw new ZalvelorApplicationException("Get null from assembly.GetManifestResourceStream, exit function");
                }
                // StreamReader detects the encoding from a byte order mark if one is present and
                // otherwise reads UTF-8; the whole RTF text is returned as one string.
                using (var reader = new StreamReader(stm)) {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// LinkText is the text of the clicked link as the rich text box reports it, passed on
        /// unchanged.
        /// </summary>
        private void richWhatsNew_LinkClicked(object sender, LinkClickedEventArgs e) {
            shellHelper.OpenUrl(e.LinkText);
        }

        /// <summary>
        /// Each explicit member below only sets or returns the matching Form member, so code
        /// holding the form through IViewBase drives the form itself.
        /// </summary>
        Size IViewBase.Size {
            set {
                Size = value;
            }
            get {
                return Size;
            }
        }

        Point IViewBase.Location {
            set {
                Location = value;
            }
            get {
                return Location;
            }
        }

        void IViewBase.Close() {
            Close();
        }

        DialogResult IViewBase.ShowDialog() {
            return ShowDialog();
        }

        FormWindowState IViewBase.WindowState {
            set {
                WindowState = value;
            }
            get {
                return WindowState;
            }
        }

        bool IViewBase.ShowInTaskbar {
            set {
                ShowInTaskbar = value;
            }
            get {
                return ShowInTaskbar;
            }
        }

        bool IViewBase.Visible {
            set {
                Visible = value;
            }
            get {
                return Visible;
            }
        }

        FormStartPosition IViewBase.StartPosition {
            set {
                StartPosition = value;
            }
            get {
                return StartPosition;
            }
        }

        void IViewBase.Activate() {
            Activate();
        }

        DialogResult IViewBase.DialogResult {
            set {
                DialogResult = value;
            }
            get {
                return DialogResult;
            }
        }

        void IBaseControl.Show() {
            Show();
        }

        void IBaseControl.Hide() {
            Hide();
        }
    }
}
