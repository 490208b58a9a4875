/*
 * Supplies the OAuth2-based behavior of the Gmail source, whose wizard shows a connection
 * properties page and a group selector page. InitWizardPagesFromConnection loads the tokens and
 * group choice from a SourceConnection into the pages, and FillConnectionPropertiesFromWizardPages
 * writes them back, with UpdateSettings copying the tokens.
 */
using System;
using System.Collections.Generic;
using Zalvelor.Controller;
using Zalvelor.GuiComponents.GuiForms;

namespace Zalvelor.GuiComponents.SyncHelpers
{
    public class SourceSpecificGmail : BaseSourceSpecific
    {
        public SourceSpecificGmail()
            : base(SourceType.Gmail, Zalvelor.Controller.SyncType.Gmail)
        {
        }

        /// <summary>
        /// A shared static list returned for both new and edited connections, so every caller
        /// receives the same instance.
        /// </summary>
        private static readonly List<Type> wizardPageTypes = new List<Type> {typeof (IGmailConnectionProperties), typeof (IGmailGroupSelector)};

        public override IList<Type> GetWizardPageTypes(bool isEdit)
        {
            return wizardPageTypes;
        }

        protected override SyncSettings SourceSpecificSettingsInitialization(SourceConnection connection)
        {
            // Copies the group and token fields into fresh OAuth2Settings built for this source's
            // sync type.
            return new OAuth2Settings(this.SyncType)
            {
                SourceGroup = connection.SourceGroup,
                AccessToken = connection.AccessToken,
                RefreshToken = connection.RefreshToken,
                AccessTokenExpiresIn = connection.AccessTokenExpiresIn,
                TokenType = connection.TokenType
            };
        }

        public override void UpdateSettings(SourceConnection connection, SyncSettings syncSettings)
        {
            // Null or non-OAuth2 settings leave the connection untouched.
            if (syncSettings != null && syncSettings is OAuth2Settings)
            {
                var oauth2SyncSetting = (OAuth2Settings) syncSettings;
                // User name and password are cleared whenever OAuth2 settings apply; the source
                // group is not copied here.
                connection.UserName = null;
                connection.Password = null;
                connection.AccessToken = oauth2SyncSetting.AccessToken;
                connection.RefreshToken = oauth2SyncSetting.RefreshToken;
                connection.AccessTokenExpiresIn = oauth2SyncSetting.AccessTokenExpiresIn;
                connection.TokenType = oauth2SyncSetting.TokenType;
            }
        }

        public override void FillConnectionPropertiesFromWizardPages(SourceConnection connection, IWizardController wizardController)
        {
            IGmailConnectionProperties page = wizardController.FindActivePage<IGmailConnectionProperties>();
            connection.Name = page.ConnectionName;
            UpdateSettings(connection, page.OAuthSyncSettings);

            IGmailGroupSelector selectorPage = FindActiveGmailGroupSelector(wizardController);
            // The group is stored only when applying is on and a name is given; for example,
            // applying with an empty name stores null.
            if (selectorPage.ApplySelectedGroups && !string.IsNullOrEmpty(selectorPage.SelectedGroup))
            {
                connection.SourceGroup = selectorPage.SelectedGroup;
            }
            else
            {
                connection.SourceGroup = null;
            }
        }

        private static IGmailGroupSelector FindActiveGmailGroupSelector(IWizardController wizardController)
        {
            return wizardController.FindActivePage<IGmailGroupSelector>();
        }

        public override IEditableControl InitWizardPagesFromConnection(SourceConnection connection, IWizardController wizardController)
        {
            // The base call runs first, and its returned page is what this method returns; the
            // OAuth2 and group pages are filled afterwards.
            IEditableControl page = base.InitWizardPagesFromConnection(connection, wizardController);
            var oauthPage = wizardController.FindActivePage<IGmailConnectionProperties>();
            // The cast holds because SourceSpecificSettingsInitialization in this class always
            // builds OAuth2Settings.
            oauthPage.OAuthSyncSettings = (OAuth2Settings)this.SourceSpecificSettingsInitialization(connection);
            
            var selectorPage = FindActiveGmailGroupSelector(wizardController);
            // A null or empty group turns applying off and shows an empty selection, matching how
            // FillConnectionPropertiesFromWizardPages stores null.
            if (string.IsNullOrEmpty(connection.SourceGroup))
            {
                selectorPage.ApplySelectedGroups = false;
                selectorPage.SelectedGroup = string.Empty;
            }
            else
            {
                selectorPage.ApplySelectedGroups = true;
                selectorPage.SelectedGroup = connection.SourceGroup;
            }

            return page;
        }

        protected override bool IsValidConnectionSpecifics(SourceConnection sourceConnection)
        {
            // This source adds no connection checks, so any connection passes.
            return true;
        }
    }
}
