/*
 * Specialises the user-name and password page for the Zyb source type. The constructor hands the
 * base class the Zyb entry from the source-specifics container, sets a Zyb caption and warning
 * text, and then builds an empty component container. The class implements
 * IZybConnectionProperties, the one page type that SourceSpecificZyb returns from
 * GetWizardPageTypes.
 */
using System.ComponentModel;
using log4net;
using Zalvelor.GuiComponents.SyncHelpers;

namespace Zalvelor.GuiComponents.GuiForms {
    /// <summary>
    /// UsernamePassword GUI class.
    /// </summary>
    public class UserNamePasswordZyb : UserNamePassword, IZybConnectionProperties {

        /// <summary>
        /// Null until InitializeComponent runs, which is why Dispose checks it before disposing.
        /// </summary>
        private IContainer components;
        
        #region Construction and cleanup

        /// <summary>
        /// Initializes a new instance of the UserNamePassword class.
        /// </summary>
        /// <param name="backgroundJobController">Controller for Background job GUI element.</param>
        public UserNamePasswordZyb(IBackgroundJobController backgroundJobController,
            ISyncControllerFactory syncControllerFactory,
            ISourceSpecificsContainer sourceSpecificsContainer)
            : base(backgroundJobController, syncControllerFactory, sourceSpecificsContainer[SourceType.Zyb]) {

            UserNameCaption = "Zyb username";
            WarningText = "Warning: Zyb service is substituted by Vodafone 360. Please create a new Vodafone 360 source instead. Read more on http://zalvelor.example/zyb_com_info";

            InitializeComponent();
        }

        #region Clean up code

        /// <summary>
        /// <see cref="Control.Dispose(bool)"/>
        /// </summary>
        /// <param name="disposing"><see cref="Control.Dispose(bool)"/></param>
        protected override void Dispose(bool disposing) {
            // The container is released only on explicit disposal, not from a finalizer, and base
            // disposal runs afterwards in both cases.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Clean up code

        #endregion Construction and cleanup

        #region Methods

        private void InitializeComponent() {
            components = new Container();
        }

        #endregion Methods

        #region Public Properties

        /// <summary>
        /// IsEditMode picks the text, so an existing source shows the edit title and a new one the
        /// create title.
        /// </summary>
        public override string Title {
            get {
                return IsEditMode
                           ? "Edit Zyb source"
                           : "Create new Zyb source";
            }
        }


        #endregion
    }
}
