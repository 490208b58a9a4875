/*
 * Wizard window view that holds the page collection and is told when the page changes.
 */
using System.Collections.Generic;
using Zalvelor.GuiComponents.GuiForms;

namespace Zalvelor.GuiComponents
{
    public interface INewSourceWizardView : IViewBasedGeneric<IWizardController>
    {
        void PageChanged(RefreshProperties props);
        ICollection<IBaseWizardPage> WizardPages { get; }
    }
}
