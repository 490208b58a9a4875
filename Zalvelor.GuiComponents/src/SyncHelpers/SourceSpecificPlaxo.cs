/*
 * Source-specific behavior for this source type, whose wizard shows a single connection properties
 * page in both new and edit mode; everything else comes from BaseSourceSpecific.
 */
using System;
using System.Collections.Generic;
using Zalvelor.GuiComponents.GuiForms;

namespace Zalvelor.GuiComponents.SyncHelpers
{
    public class SourceSpecificPlaxo : BaseSourceSpecific
    {
        public SourceSpecificPlaxo()
            : base(SourceType.Plaxo, Controller.SyncType.Plaxo)
        {
        }

        private static readonly List<Type> wizardPageTypes = new List<Type> { typeof(IPlaxoConnectionProperties) };

        public override IList<Type> GetWizardPageTypes(bool isEdit)
        {
            return wizardPageTypes;
        }
    }
}
