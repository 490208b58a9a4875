/*
 * Holds what the wizard reads from each page: its title, whether the side image shows, and the
 * Next, Back and Quit flags, which start enabled. Pages call the two trigger methods to ask the
 * wizard to redraw its buttons or bring its window forward, through the controller set by
 * InitWizardController.
 */
using System.Windows.Forms;

namespace Zalvelor.GuiComponents.GuiForms
{
    /// <summary>
    /// Base of the wizard pages. Pages may change their state before the wizard controller is
    /// given to them; the triggers then do nothing.
    /// </summary>
    public class BaseWizardPage : UserControl, IBaseWizardPage
    {
        /// <summary>
        /// Stays empty for pages built with the bool constructor; such pages override Title
        /// instead.
        /// </summary>
        private readonly string title = string.Empty;
        private readonly bool isImageVisible = true;
        private IWizardController wizardController;

        protected BaseWizardPage(bool isImageVisible)
        {
            this.isImageVisible = isImageVisible;
            IsNextEnabled = true;
            IsBackEnabled = true;
            IsQuitEnabled = true;
        }

        /// <summary>
        /// Pages built with a title always show the image.
        /// </summary>
        protected BaseWizardPage(string title)
            : this(true)
        {
            this.title = title;
        }

        public virtual string Title
        {
            get { return title; }
        }

        public bool IsImageVisible
        {
            get { return isImageVisible; }
        }

        public bool IsNextEnabled { get; set; }

        public bool IsBackEnabled { get; set; }

        public bool IsQuitEnabled { get; set; }

        public void InitWizardController(IWizardController wizardControllerInstance)
        {
            wizardController = wizardControllerInstance;
        }

        public void TriggerWizardShouldRefreshControls()
        {
            if (wizardController != null)
            {
                wizardController.WizardShouldRefreshControls();
            }
        }

        public void TriggerWizardShouldActivateWindow()
        {
            if (wizardController != null)
            {
                wizardController.WizardShouldActivateWindow();
            }
        }

        /// <summary>
        /// Unlike the triggers, this has no null check, so InitWizardController must have run
        /// first.
        /// </summary>
        protected T FindWizardActivePage<T>()
        {
            return wizardController.FindActivePage<T>();
        }
    }
}
