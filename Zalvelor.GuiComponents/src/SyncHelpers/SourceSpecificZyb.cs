/*
 * Describes the Zyb source for the wizard, returning its single connection-properties page type
 * for both create and edit, and logs a replacement warning each time SynchronizationStarted is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using Zalvelor.GuiComponents.GuiForms;

namespace Zalvelor.GuiComponents.SyncHelpers {
    public class SourceSpecificZyb : BaseSyncMLSourceSpecific {
       
        public SourceSpecificZyb()
            : base(SourceType.Zyb) {
        }

        /// <summary>
        /// The PublicLog. prefix gives this logger a name apart from the class's own type name, so
        /// log configuration can route its output separately.
        /// </summary>
        private static readonly ILog guiLog = LogManager.GetLogger("PublicLog." + MethodInfo.GetCurrentMethod().DeclaringType);

        private static readonly List<Type> wizardPageTypes = new List<Type> { typeof(IZybConnectionProperties) };

        public override void SynchronizationStarted() {
            guiLog.Warn("Zyb service is substituted by Vodafone 360. Please create a new Vodafone 360 source instead. Read more on http://zalvelor.example/zyb_com_info");
        }

        public override IList<Type> GetWizardPageTypes(bool isEdit) {
            return wizardPageTypes;
        }
    }
}
