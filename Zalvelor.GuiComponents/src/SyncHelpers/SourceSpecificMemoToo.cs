using System;
using System.Collections.Generic;
using Zalvelor.Controller;
using Zalvelor.GuiComponents.GuiForms;

namespace Zalvelor.GuiComponents.SyncHelpers
{
    /// <summary>
    /// MemoToo: its contacts export, read with the user name and password of one wizard page.
    /// </summary>
    public class SourceSpecificMemoToo : BaseSourceSpecific
    {
        private static readonly List<Type> wizardPageTypes = new List<Type> { typeof(IMemoTooConnectionProperties) };

        public SourceSpecificMemoToo()
            : base(SourceType.MemoToo, SyncType.MemoToo)
        {
        }

        public override IList<Type> GetWizardPageTypes(bool isEdit)
        {
            return wizardPageTypes;
        }
    }
}
