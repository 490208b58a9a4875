using System;
using System.Collections.Generic;
using Zalvelor.Controller;
using Zalvelor.GuiComponents.GuiForms;

namespace Zalvelor.GuiComponents.SyncHelpers
{
    /// <summary>
    /// What differs between source types: the wizard pages, the settings an import or a test
    /// needs, and how a connection is filled from the pages and back. The defaults serve sources
    /// with a user name and password on one IUserNamePassword page.
    /// </summary>
    public abstract class BaseSourceSpecific
    {
        private readonly SourceType sourceType;
        private readonly SyncType syncType;

        protected BaseSourceSpecific(SourceType sourceType, SyncType syncType)
        {
            this.sourceType = sourceType;
            this.syncType = syncType;
        }

        /// <summary>
        /// Set by the container.
        /// </summary>
        public ISettingsHelper SettingsHelper { get; set; }

        public SourceType SourceType
        {
            get { return sourceType; }
        }

        public SyncType SyncType
        {
            get { return syncType; }
        }

        public abstract IList<Type> GetWizardPageTypes(bool isEdit);

        /// <summary>
        /// Settings of an import, with the user's Skype group, skip fax and import only choices.
        /// </summary>
        public SyncSettings InitSettings(SourceConnection connection)
        {
            SyncSettings settings = SourceSpecificSettingsInitialization(connection);
            UserSettings userSettings = SettingsHelper.UserSettings;
            settings.SkypeGroup = userSettings.SkypeDestinationGroupName;
            settings.SkipFaxNumber = connection.SkipFaxNumbers;
            settings.MakeImportOnly = userSettings.MakeImportOnly;
            return settings;
        }

        protected virtual SyncSettings SourceSpecificSettingsInitialization(SourceConnection connection)
        {
            return new UserNamePasswordSettings(SyncType, connection.UserName, connection.Password);
        }

        /// <summary>
        /// Settings for testing the user name and password typed on the wizard page.
        /// </summary>
        public virtual SyncSettings InitSettingsFromUserNamePassword(string userName, string password)
        {
            return new UserNamePasswordSettings(SyncType, userName, password);
        }

        /// <summary>
        /// Writes back into the connection what a successful import changed in its settings.
        /// </summary>
        public virtual void UpdateSettings(SourceConnection connection, SyncSettings syncSettings)
        {
        }

        public virtual void SynchronizationStarted()
        {
        }

        public virtual void FillConnectionPropertiesFromWizardPages(SourceConnection connection, IWizardController wizardController)
        {
            IUserNamePassword page = wizardController.FindActivePage<IUserNamePassword>();
            connection.Name = page.ConnectionName;
            connection.UserName = page.UserName;
            connection.Password = page.Password;
        }

        public virtual IEditableControl InitWizardPagesFromConnection(SourceConnection connection, IWizardController wizardController)
        {
            IUserNamePassword page = wizardController.FindActivePage<IUserNamePassword>();
            page.ConnectionName = connection.Name;
            page.UserName = connection.UserName;
            page.Password = connection.Password;
            return page;
        }

        public bool IsValidSource(SourceConnection connection)
        {
            return !string.IsNullOrEmpty(connection.Name) && IsValidConnectionSpecifics(connection);
        }

        protected virtual bool IsValidConnectionSpecifics(SourceConnection sourceConnection)
        {
            return !string.IsNullOrEmpty(sourceConnection.UserName) && !string.IsNullOrEmpty(sourceConnection.Password);
        }
    }
}
