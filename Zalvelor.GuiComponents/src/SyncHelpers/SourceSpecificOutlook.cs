/*
 * Supplies the Outlook-specific parts of a source connection: a single Outlook wizard page type,
 * sync settings built from the connection's Outlook folder, and a validity rule that requires a
 * non-empty folder. The two wizard methods copy the connection name, the Outlook folder and the
 * phone-extension flag between the connection and the active IOutlookSource page, in opposite
 * directions.
 */
using System;
using System.Collections.Generic;
using Zalvelor.Controller;
using Zalvelor.GuiComponents.GuiForms;

namespace Zalvelor.GuiComponents.SyncHelpers
{
    public class SourceSpecificOutlook : BaseSourceSpecific
    {
        /// <summary>
        /// One shared list instance is returned for both new and edited connections, so any change
        /// a caller makes to it is seen by every later call.
        /// </summary>
        private static readonly List<Type> wizardPageTypes = new List<Type> { typeof(IOutlookSource) };

        public SourceSpecificOutlook()
            : base(SourceType.Outlook, SyncType.Outlook)
        {
        }

        public override IList<Type> GetWizardPageTypes(bool isEdit)
        {
            return wizardPageTypes;
        }

        protected override SyncSettings SourceSpecificSettingsInitialization(SourceConnection connection)
        {
            return new OutlookSyncSettings(connection.OutlookFolder);
        }

        protected override bool IsValidConnectionSpecifics(SourceConnection sourceConnection)
        {
            return !string.IsNullOrEmpty(sourceConnection.OutlookFolder);
        }

        public override void FillConnectionPropertiesFromWizardPages(SourceConnection connection, IWizardController wizardController)
        {
            IOutlookSource outlookSource = FindActiveOutlookWizardPage(wizardController);
            connection.Name = outlookSource.ConnectionName;
            connection.OutlookFolder = outlookSource.OutlookFolder;
            connection.RemovePhoneNumberExtension = outlookSource.RemovePhoneNumberExtension;
        }

        public override IEditableControl InitWizardPagesFromConnection(SourceConnection connection, IWizardController wizardController)
        {
            IOutlookSource outlookSource = FindActiveOutlookWizardPage(wizardController);
            outlookSource.ConnectionName = connection.Name;
            outlookSource.OutlookFolder = connection.OutlookFolder;
            outlookSource.RemovePhoneNumberExtension = connection.RemovePhoneNumberExtension;
            return outlookSource;
        }

        private static IOutlookSource FindActiveOutlookWizardPage(IWizardController wizardController)
        {
            // Both wizard methods use the result directly, so the active page has to be an
            // IOutlookSource.
            return wizardController.FindActivePage<IOutlookSource>();
        }
    }
}
