/*
 * Connection page for Gmail sources. It builds on the shared username and password page with the
 * Gmail source specifics, turns off the username and password check, hides those inputs once
 * loaded, and hands out OAuth2 sync settings instead.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Zalvelor.Controller;
using Zalvelor.GuiComponents.SyncHelpers;

namespace Zalvelor.GuiComponents.GuiForms
{
    public class UserNamePasswordGmail : UserNamePassword, IGmailConnectionProperties
    {
        private IContainer components;

        public OAuth2Settings OAuthSyncSettings { get; set; }

        /// <summary>
        /// The container indexer throws if no Gmail source specific is registered.
        /// </summary>
        public UserNamePasswordGmail(
            IBackgroundJobController backgroundJobController, 
            ISyncControllerFactory syncControllerFactory, 
            ISourceSpecificsContainer sourceSpecificsContainer)
            : base(backgroundJobController,syncControllerFactory, sourceSpecificsContainer[SourceType.Gmail])
        {
            SkipUsernamePasswordCheck = true;
            InitializeComponent();
        }

        private void UserNamePasswordGmail_Load(object sender, System.EventArgs e)
        {
            UserNamePasswordControl.HideUsernameAndPasswordInput();
        }

        public override SyncSettings CreateSyncSettings()
        {
            // Created on first use and reused afterwards, so repeated calls return the same
            // settings object unless OAuthSyncSettings is reassigned.
            if (OAuthSyncSettings == null)
            {
                OAuthSyncSettings = new OAuth2Settings(SyncType.Gmail);
            }

            return OAuthSyncSettings;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // UserNamePasswordGmail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "UserNamePasswordGmail";
            this.Size = new System.Drawing.Size(564, 311);
            this.Load += new System.EventHandler(this.UserNamePasswordGmail_Load);
            this.ResumeLayout(false);

        }
    }
}
