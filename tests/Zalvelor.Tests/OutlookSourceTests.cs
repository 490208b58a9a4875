/*
 * Tests the Outlook source over an XML folder tree written to a temp file. The file's path goes
 * into OUTLOOK_STANDIN_DATA before each test, and both are removed in Dispose. xUnit builds a new
 * instance for each test, so each test gets its own file and may rewrite it. The tests check which
 * folder PeekFolder reports, how contact attributes become a full name, an organisation and typed
 * phones, and the message for a missing folder path.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using Zalvelor.Controller;
using Zalvelor.Enablers.Outlook;
using Zalvelor.Globals;

namespace Zalvelor.Tests
{
    public class OutlookSourceTests : IDisposable
    {
        private readonly string dataFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");

        public OutlookSourceTests()
        {
            // Nested folder names form paths such as \\Mailbox\Contacts\Work; contact attributes
            // carry Outlook property names, and CompanyName holds a CR LF.
            File.WriteAllText(dataFile,
                "<outlook><folder name='Mailbox'><folder name='Inbox' />" +
                "<folder name='Contacts' type='olContactItem'><folder name='Work' type='olContactItem'>" +
                "<contact FullName='Jan Novak' CompanyName='Acme&#13;&#10;Ltd' FileAs='Novak, Jan'" +
                " MobileTelephoneNumber='+420601' BusinessTelephoneNumber='+420222 #12' BusinessFaxNumber='+420223'" +
                " Home2TelephoneNumber='+420377' TTYTDDTelephoneNumber='+420999' />" +
                "<contact FullName='Eva Svobodova' PagerNumber='+420555' /></folder></folder></folder></outlook>");
            Environment.SetEnvironmentVariable("OUTLOOK_STANDIN_DATA", dataFile);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("OUTLOOK_STANDIN_DATA", null);
            File.Delete(dataFile);
        }

        [Fact]
        public void ImportsThePickedFolderWithEveryPhoneField()
        {
            var outlookSpecific = new OutlookSpecific();
            PeakFolderReturn picked = outlookSpecific.PeekFolder();
            Assert.Equal(@"\\Mailbox\Contacts", picked.FolderName);
            Assert.True(picked.WasSelected && picked.IsCorrectType);

            // Reading Work gives both contacts; Jan's FileAs is used as his full name, and the
            // line break in the company becomes a space.
            var contacts = new OutlookSyncSource(outlookSpecific).GetSyncElements(new OutlookSyncSettings(@"\\Mailbox\Contacts\Work"));

            Assert.Equal(2, contacts.Count);
            Assert.Equal("Novak, Jan", contacts[0].FullName);
            Assert.Equal("Acme Ltd", contacts[0].Organization);
            // Phones are listed as type-number pairs sorted by type rather than in attribute
            // order, and the #12 extension is kept.
            Assert.Equal("Business-+420222 #12, Business Fax-+420223, Home 2-+420377, Mobile-+420601, TTY/TDD-+420999",
                contacts[0].PhoneCollection.ToString());
            Assert.Equal("Eva Svobodova", contacts[1].FullName);
            Assert.Equal("Pager", contacts[1].PhoneCollection.Single().PhoneType);
        }

        [Fact]
        public void MissingFolderGivesTheOutlookFolderMessage()
        {
            var source = new OutlookSyncSource(new OutlookSpecific());

            var e = Assert.Throws<ZalvelorApplicationException>(() => source.GetSyncElements(new OutlookSyncSettings(@"\\Mailbox\Old")));
            Assert.Equal(string.Format(MessageCatalog.OutlookFolderNotFound, @"\\Mailbox\Old"), e.Message);
        }

        [Fact]
        public void PickedMailFolderIsNotTheCorrectType()
        {
            // Marking Inbox as picked makes PeekFolder return a folder without the contact item
            // type.
            File.WriteAllText(dataFile, File.ReadAllText(dataFile).Replace("name='Inbox'", "name='Inbox' picked='true'"));

            PeakFolderReturn picked = new OutlookSpecific().PeekFolder();

            Assert.True(picked.WasSelected);
            Assert.False(picked.IsCorrectType);
            Assert.Equal(@"\\Mailbox\Inbox", picked.FolderName);
        }
    }
}
