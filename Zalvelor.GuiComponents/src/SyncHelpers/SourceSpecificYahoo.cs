/*
 * Describes one source type for the wizard: the base class receives its source and sync types, and
 * GetWizardPageTypes returns a single connection-properties page.
 */
using System;
using System.Collections.Generic;
using Zalvelor.Controller;
using Zalvelor.GuiComponents.GuiForms;

namespace Zalvelor.GuiComponents.SyncHelpers {
    /// <summary>
    /// Yahoo source specifics: one connection-properties wizard page.
    /// </summary>
    public class SourceSpecificYahoo : BaseSourceSpecific {

        public SourceSpecificYahoo()
            : base(SourceType.Yahoo, SyncType.Yahoo) {
        }

        private static readonly List<Type> wizardPageTypes = new List<Type> { typeof(IYahooConnectionProperties) };

        /// <summary>
        /// isEdit is ignored, and every call returns the same shared list.
        /// </summary>
        public override IList<Type> GetWizardPageTypes(bool isEdit) {
            return wizardPageTypes;
        }
    }
}
