/*
 * Runs the Gmail source against a local HTTP server that serves the Google endpoints and the files
 * in the data folder next to the test binaries. The source signs in through OAuth2. It asks
 * PageReader for a code, and PageReader fetches the authorisation page and reads the code as a
 * user would. The source then keeps the access and refresh tokens on the OAuth2Settings it was
 * given. Later calls with the same settings reuse or refresh those tokens, which the tests check
 * by the Asked counter staying at one.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using ServiceStandIn;
using Xunit;
using Zalvelor.Controller;
using Zalvelor.Enablers.Gmail;
using Zalvelor.Globals;

namespace Zalvelor.Tests
{
    public sealed class GmailSyncSourceTests : IDisposable
    {
        /// <summary>
        /// Reads the code off the authorisation page, as the user does before pasting it.
        /// </summary>
        private sealed class PageReader : IOAuth2CodeProvider
        {
            /// <summary>
            /// Number of times the source asked for a code; a count of one after several calls
            /// shows that the stored tokens were reused.
            /// </summary>
            public int Asked;
            /// <summary>
            /// When set, this is returned instead of the page's code, so that the token exchange
            /// fails.
            /// </summary>
            public string WrongCode;

            public string GetCode(string authorisationUrl)
            {
                Asked++;
                // The page holds the code in a readonly input with id "code", and the regex
                // captures its value; if the page has no such input, the match fails and an empty
                // code is returned.
                using (var client = new WebClient { Encoding = Encoding.UTF8 })
                    return WrongCode ?? Regex.Match(client.DownloadString(authorisationUrl), "id=\"code\" readonly value=\"([^\"]+)\"").Groups[1].Value;
            }
        }

        private readonly StandInServer server = new StandInServer();
        private readonly PageReader user = new PageReader();
        private readonly GmailSyncSource source;
        private readonly SyncController controller;

        public GmailSyncSourceTests()
        {
            // Binding to port 0 lets the operating system pick a free port; the listener is
            // stopped at once so the server can take that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            server.Start(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
            // All Google URLs are paths on the same local server, so one port serves
            // authorisation, tokens, contacts and groups.
            string google = "http://localhost:" + port + "/google/";
            source = new GmailSyncSource(new GmailImplementation(user)
            {
                AuthorisationUrl = google + "auth", TokenUrl = google + "token", ContactsFeedUrl = google + "contacts",
                GroupsFeedUrl = google + "groups", ClientId = "zalvelor-test", ClientSecret = "secret"
            });
            controller = new SyncController(source, null, null, new CancelCheck(true));
        }

        public void Dispose()
        {
            server.Stop();
        }

        [Fact]
        public void NewSource_SignsInWithThePagesCode_LoadsGroups_AndTestFindsOnlyTheChosenGroupsContacts()
        {
            var settings = new OAuth2Settings(SyncType.Gmail);

            // The settings start with no tokens, so this call makes the only sign-in of this test.
            var groups = Assert.IsType<SyncStatusGroups>(controller.LoadGroups(settings));
            settings.SourceGroup = "Work";
            // CheckAuthentication reuses the tokens that LoadGroups left on settings and returns
            // only the contacts of the Work group.
            var found = controller.CheckAuthentication(settings);

            Assert.Equal(new[] { "Friends", "Work" }, groups.Groups);
            Assert.Equal(SyncReturnType.Success, found.ResultStatus);
            Assert.Equal(new[] { "Žofie Nováková", "John Robert Smith Jr.", "Dr. Jürgen Müller" }, found.SourceContacts.Select(c => c.FullName));
            Assert.Equal("Šumava Travel", found.SourceContacts[0].Organization);
            Assert.Equal(new[] { "Mobile +420 777 123 456", "Work Fax +420 222 333 445", "Work +420 222 333 446" },
                found.SourceContacts[0].PhoneCollection.Select(p => p.PhoneType + " " + p.Number));
            Assert.Equal(1, user.Asked);
            Assert.NotNull(settings.RefreshToken);
        }

        [Fact]
        public void GetSyncElements_FiltersByGroup_RefreshesAnExpiredToken_AndRefusesUnknownGroupAndWrongCode()
        {
            var settings = new OAuth2Settings(SyncType.Gmail);
            // Counts the cards in the served vCard file; with no SourceGroup set, every card must
            // come back.
            int vcards = Regex.Matches(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "contacts.vcf")), "BEGIN:VCARD").Count;
            Assert.Equal(vcards, source.GetSyncElements(settings).Count);
            settings.SourceGroup = "Friends";
            Assert.Equal(new[] { "Ing. Antonín Dvořák", "John Robert Smith Jr.", "María García" }, source.GetSyncElements(settings).Select(c => c.FullName));

            string accessToken = settings.AccessToken, refreshToken = settings.RefreshToken;
            // An expiry a minute in the past makes the next call refresh the access token with the
            // stored refresh token instead of asking the user.
            settings.AccessTokenExpiresIn = DateTime.Now.AddMinutes(-1);
            Assert.Equal(3, source.GetSyncElements(settings).Count);
            Assert.NotEqual(accessToken, settings.AccessToken);
            Assert.Equal(refreshToken, settings.RefreshToken);
            Assert.True(settings.AccessTokenExpiresIn > DateTime.Now.AddMinutes(30));
            Assert.Equal(1, user.Asked);

            settings.SourceGroup = "Family";
            var unknown = Assert.Throws<ZalvelorApplicationException>(() => source.GetSyncElements(settings));
            Assert.Equal(string.Format(MessageCatalog.GroupNotFound, "Family"), unknown.Message);

            // A fresh settings object has no tokens, so the controller asks for a code, gets this
            // one, and the exchange is refused.
            user.WrongCode = "1797000000.0badc0de.0123456789abcdef0123456789abcdef";
            var wrongCode = new OAuth2Settings(SyncType.Gmail);
            Assert.Equal(SyncReturnType.InvalidUserNamePassword, controller.CheckAuthentication(wrongCode).ResultStatus);
            Assert.Null(wrongCode.AccessToken);
        }
    }
}
