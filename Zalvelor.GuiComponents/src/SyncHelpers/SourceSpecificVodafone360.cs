using System;
using System.Collections.Generic;
using Zalvelor.GuiComponents.GuiForms;

namespace Zalvelor.GuiComponents.SyncHelpers
{
    /// <summary>
    /// Vodafone 360: a SyncML server with one connection-properties wizard page.
    /// </summary>
    public class SourceSpecificVodafone360 : BaseSyncMLSourceSpecific
    {
        private static readonly List<Type> wizardPageTypes = new List<Type> { typeof(IVodafoneConnectionProperties) };

        public SourceSpecificVodafone360()
            : base(SourceType.Vodafone360)
        {
        }

        /// <summary>
        /// The same list for create and edit. URL and contacts database come from the template, not
        /// from a page.
        /// </summary>
        public override IList<Type> GetWizardPageTypes(bool isEdit)
        {
            return wizardPageTypes;
        }
    }
}
