using System.ComponentModel;
using System.Windows.Forms;
using Zalvelor.GuiComponents.SyncHelpers;

namespace Zalvelor.GuiComponents.GuiForms
{
    /// <summary>
    /// GUI that provides username and pasword for Vodafone360 sync.
    /// </summary>
    public class UserNamePasswordVodafone360 : UserNamePassword, IVodafoneConnectionProperties
    {
        /// <summary>
        /// Hides the base field of the same name; this Dispose releases this container and then
        /// calls the base one.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserNamePasswordVodafone360"/> class.
        /// </summary>
        public UserNamePasswordVodafone360(IBackgroundJobController backgroundJobController, ISyncControllerFactory syncControllerFactory,
            ISourceSpecificsContainer sourceSpecificsContainer)
            : base(backgroundJobController, syncControllerFactory, sourceSpecificsContainer[SourceType.Vodafone360])
        {
            InitializeComponent();
        }

        /// <summary>Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public override string Title
        {
            get
            {
                // Overrides the generic title so that the wizard header names Vodafone 360 in both
                // create and edit mode.
                return IsEditMode ? "Edit Vodafone 360 source" : "Create new Vodafone 360 source";
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
