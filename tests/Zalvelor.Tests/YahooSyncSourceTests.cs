/*
 * Tests YahooSyncSource mapping an address-book XML document from IYahooSpecific into contacts and
 * phones, its refusal to fetch groups, and how YahooSpecific.SetFormValues builds the login form
 * body.
 */
using System;
using System.Linq;
using Xunit;
using Zalvelor.Controller;
using Zalvelor.Enablers;

namespace Zalvelor.Tests
{
    public class YahooSyncSourceTests
    {
        /// <summary>
        /// Returns a preset document and records the credentials it was asked with.
        /// </summary>
        private sealed class Yahoo : IYahooSpecific
        {
            public string Document;
            public string Asked;
            public string LoadContacts(string username, string password) { Asked = username + "/" + password; return Document; }
        }

        [Fact]
        public void GetSyncElements_MapsNamesCompanyAndPhonesOfEachContact()
        {
            var yahoo = new Yahoo { Document = "<addressbook><request-status>OK</request-status>" +
                "<contact><first-name>Jan</first-name><last-name>Novak</last-name><home-phone>+420 111</home-phone>" +
                "<mobile-phone>+420222</mobile-phone><fax>+420333</fax></contact>" +
                "<contact><company>Acme</company><work-phone>+420444</work-phone></contact></addressbook>" };
            var settings = new UserNamePasswordSettings(SyncType.Yahoo, "jan", "secret");

            var contacts = new YahooSyncSource(yahoo).GetSyncElements(settings);

            Assert.Equal("jan/secret", yahoo.Asked);
            // Missing fields concatenate as empty, so the first contact has no company or full
            // name and the second has only a company.
            Assert.Equal(new[] { "Jan Novak", " Acme" }, contacts.Select(c => c.FirstName + " " + c.LastName + c.Organization + c.FullName));
            // Phones follow document order, with each XML element name giving the phone type.
            Assert.Equal(new[] { "Home +420 111", "Mobile +420222", "Fax +420333" }, contacts[0].PhoneCollection.Select(p => p.PhoneType + " " + p.Number));
            Assert.Equal("Work +420444", contacts[1].PhoneCollection.Select(p => p.PhoneType + " " + p.Number).Single());

            yahoo.Document = "<addressbook><request-status>OK</request-status></addressbook>";
            Assert.Empty(new YahooSyncSource(yahoo).GetSyncElements(settings));
            Assert.Throws<NotSupportedException>(() => new YahooSyncSource(yahoo).FetchGroups(settings));

            // The hidden field's HTML-escaped value is unescaped and then URL-encoded, with a
            // space as %20, followed by login and the URL-encoded password.
            Assert.Equal(".done=a%26b%3Dc%20d&login=jan&passwd=p%26w",
                YahooSpecific.SetFormValues("<input type=\"hidden\" name=\".done\" value=\"a&amp;b=c d\">", "jan", "p&w"));
        }
    }
}
