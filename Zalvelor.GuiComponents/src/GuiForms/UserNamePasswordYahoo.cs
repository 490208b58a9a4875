using System.ComponentModel;
using System.Windows.Forms;
using Zalvelor.GuiComponents.SyncHelpers;

namespace Zalvelor.GuiComponents.GuiForms
{
    /// <summary>
    /// GUI that provides username and pasword for Yahoo sync.
    /// </summary>
    public class UserNamePasswordYahoo : UserNamePassword, IYahooConnectionProperties
    {
        /// <summary>
        /// Separate from the base class's field; each Dispose releases only its own container.
        /// </summary>
        private IContainer components;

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
            this.components = new System.ComponentModel.Container();
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="UserNamePasswordYahoo"/> class.
        /// </summary>
        public UserNamePasswordYahoo(IBackgroundJobController backgroundJobController, ISyncControllerFactory syncControllerFactory,
            ISourceSpecificsContainer sourceSpecificsContainer)
            : base(backgroundJobController, syncControllerFactory, sourceSpecificsContainer[SourceType.Yahoo])
        {
            // Set before this class's InitializeComponent, which only creates an empty container,
            // so the caption set here stays.
            UserNameCaption = "Yahoo username";
            InitializeComponent();
        }

    }
}
