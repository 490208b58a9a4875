/*
 * Turns the stored OAuth2 settings into an authorised Google Contacts service, then returns either
 * the contacts (limited to one group when a title is given) or the group titles. Each public call
 * runs Authorize first, which chooses between a full interactive sign-in, a token refresh or reuse
 * of the stored access token. It then copies the resulting tokens back into the same settings
 * object, so the caller can persist them. Endpoints, feed URLs and client credentials come from
 * the properties at the time of each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using Google.GData.Client;
using Google.GData.Contacts;
using log4net;
using Zalvelor.Controller;
using Zalvelor.Enablers.Google;
using Zalvelor.Globals;

namespace Zalvelor.Enablers.Gmail
{
    /// <summary>
    /// Signs in through OAuth2 (the user pastes the code the authorisation page shows) and reads the
    /// contacts and groups feeds. The tokens, new or refreshed, are written back into the settings.
    /// </summary>
    public class GmailImplementation : IGmailImplementation
    {
        /// <summary>
        /// With this redirect the authorisation page shows the code instead of redirecting
        /// anywhere, which is why AskCode has the user paste it.
        /// </summary>
        private const string OutOfBandRedirectUri = "urn:ietf:wg:oauth:2.0:oob";
        private const string ContactsScope = "https://www.google.com/m8/feeds/";
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly IOAuth2CodeProvider codeProvider;

        public GmailImplementation(IOAuth2CodeProvider codeProvider)
        {
            this.codeProvider = codeProvider;
        }

        public string AuthorisationUrl { get; set; }
        public string TokenUrl { get; set; }
        public string ContactsFeedUrl { get; set; }
        public string GroupsFeedUrl { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }

        public IList<ContactEntry> GetContacts(OAuth2Settings syncSetting, string groupTitle)
        {
            // A new service is built per call from freshly authorised parameters, so every call
            // can trigger a refresh or a sign-in.
            var service = new ContactsService(Authorize(syncSetting));
            string groupId = null;
            if (!string.IsNullOrEmpty(groupTitle))
            {
                // The title must match exactly, with case; when titles repeat, the first group
                // returned wins.
                GroupEntry group = service.GetGroups(GroupsFeedUrl).FirstOrDefault(g => g.Title == groupTitle);
                if (group == null)
                {
                    // An unknown title raises instead of quietly falling back to all contacts.
                    throw new ZalvelorApplicationException(string.Format(Constants.LogFormatProvider, MessageCatalog.GroupNotFound, groupTitle));
                }
                groupId = group.Id;
            }
            // groupId stays null here when no title was given.
            return service.GetContacts(ContactsFeedUrl, groupId);
        }

        public IList<GroupEntryWrapper> ListGroups(OAuth2Settings settings)
        {
            return new ContactsService(Authorize(settings)).GetGroups(GroupsFeedUrl).Select(g => new GroupEntryWrapper(g.Title)).ToList();
        }

        /// <summary>
        /// Without a refresh token the user signs in; an expired access token is refreshed.
        /// </summary>
        private OAuth2Parameters Authorize(OAuth2Settings settings)
        {
            var parameters = new OAuth2Parameters
                {
                    AuthUri = AuthorisationUrl, TokenUri = TokenUrl, ClientId = ClientId, ClientSecret = ClientSecret,
                    RedirectUri = OutOfBandRedirectUri, Scope = ContactsScope, AccessToken = settings.AccessToken,
                    RefreshToken = settings.RefreshToken, TokenExpiry = settings.AccessTokenExpiresIn, TokenType = settings.TokenType
                };
            try
            {
                // No refresh token means no earlier sign-in, so the user gets the authorisation
                // URL, pastes the code, and it is exchanged for both tokens.
                if (string.IsNullOrEmpty(parameters.RefreshToken))
                {
                    parameters.AccessCode = AskCode(OAuthUtil.CreateOAuth2AuthorizationUrl(parameters), settings);
                    OAuthUtil.GetAccessToken(parameters);
                }
                else if (parameters.TokenExpiry <= DateTime.Now)
                {
                    // A token still valid at this moment is reused without any network call.
                    log.Debug("Access token expired, refresh it.");
                    OAuthUtil.RefreshAccessToken(parameters);
                }
            }
            catch (WebException ex) when ((ex.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.BadRequest)
            {
                // Only an HTTP 400 reply becomes an authentication error; any other WebException
                // propagates unchanged.
                throw new ZalvelorAuthenticationException("Google refused the sign-in: " + ex.Message, ex);
            }

            // Written back on every successful path, reuse included, so a new or refreshed token
            // survives once the caller saves the settings.
            settings.AccessToken = parameters.AccessToken;
            settings.RefreshToken = parameters.RefreshToken;
            settings.AccessTokenExpiresIn = parameters.TokenExpiry;
            settings.TokenType = parameters.TokenType;
            return parameters;
        }

        /// <summary>
        /// The code provider shows its dialog on the thread of the settings' SyncContext when there is one.
        /// </summary>
        private string AskCode(string authorisationUrl, SyncSettings settings)
        {
            string code = null;
            if (settings.SyncContext != null)
            {
                // Send runs the delegate synchronously on the context's thread, so code is set
                // before the check below runs.
                settings.SyncContext.Send(state => code = codeProvider.GetCode(authorisationUrl), null);
            }
            else
            {
                code = codeProvider.GetCode(authorisationUrl);
            }

            // A cancelled dialog gives null and an OK with an empty box gives empty; both end the
            // sign-in as a cancel.
            if (string.IsNullOrEmpty(code))
            {
                throw new ZalvelorCancelException();
            }
            return code;
        }
    }
}
