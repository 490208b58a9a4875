/*
 * Saves two contacts into the Skype destination and checks the contact list file it writes: which
 * numbers join the Zalvelor group and what display name each gets. Import runs Init, Save and
 * Close, with Close in a finally block, then loads the file; deleting the file beforehand gives a
 * clean list. A second run over an unchanged list must leave it identical, and a display name
 * changed in the file must be kept.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using Zalvelor.Controller;
using Zalvelor.Enablers.Skype;
using Zalvelor.Globals;
using Zalvelor.Skype;

namespace Zalvelor.Tests
{
    public class SkypeDestinationTests
    {
        private static readonly string contactList = Path.Combine(TempAppData.Folder, "SKYPE4COMLib", "Skype.xml");

        private sealed class Settings : SyncSettings
        {
            public Settings() : base(SyncType.Yahoo) { SkypeGroup = "Zalvelor"; }
        }

        private static XElement Import(int trialLimit, bool isTrial, bool skipFax)
        {
            var destination = new SkypeDestination(new SkypeManager(new SkypeHelper(), new CancelCheck(true), trialLimit, "http://localhost/buy"));
            destination.Init(new Settings { IsTrialLicense = isTrial, SkipFaxNumber = skipFax });
            try
            {
                // Jan's Home number 0601234 has no + and is not added, while his other three
                // phones are.
                destination.Save(new List<BaseContact>
                {
                    new BaseContact { FirstName = "Jan", LastName = "Novak" }.SafeAdd("Mobile", "+420111")
                        .SafeAdd("Home", "0601234").SafeAdd("Work", "+420222").SafeAdd("Fax", "+420333"),
                    new BaseContact { Organization = "Acme" }.SafeAdd("Work", "+420444")
                });
            }
            finally
            {
                destination.Close();
            }
            return XElement.Load(contactList);
        }

        private static string[] Members(XElement list)
        {
            return list.Elements("group").Single(g => (string)g.Attribute("displayName") == "Zalvelor").Elements("user").Select(u => u.Value).ToArray();
        }

        private static string[] Names(XElement list)
        {
            return list.Elements("user").Select(u => u.Attribute("handle").Value + "=" + u.Attribute("displayName").Value).ToArray();
        }

        [Fact]
        public void Save_AddsEachPhoneToTheGroupUnderItsName_AndASecondRunFindsThemPresent()
        {
            File.Delete(contactList);
            var first = Import(10, false, false);

            // A display name joins the contact's name and the phone type; a contact with only an
            // organisation gets the organisation alone.
            Assert.Equal(new[] { "+420111", "+420222", "+420333", "+420444" }, Members(first));
            Assert.Equal(new[] { "+420111=Jan Novak (Mobile)", "+420222=Jan Novak (Work)", "+420333=Jan Novak (Fax)", "+420444=Acme" }, Names(first));

            Assert.Equal(first.ToString(), Import(10, false, false).ToString());

            // Renaming the entry in the file and importing again shows that existing display names
            // are left as they are.
            first.Elements("user").Last().SetAttributeValue("displayName", "Acme Ltd");
            first.Save(contactList);
            Assert.Equal("+420444=Acme Ltd", Names(Import(10, false, false)).Last());
        }

        [Fact]
        public void Save_StopsAtTheTrialLimitOfAddedContacts_AndSkipsFaxNumbersWhenAsked()
        {
            File.Delete(contactList);
            // With a trial licence and a limit of 2, only the first two numbers are added.
            Assert.Equal(new[] { "+420111", "+420222" }, Members(Import(2, true, false)));

            File.Delete(contactList);
            // SkipFaxNumber drops +420333, the Fax entry.
            Assert.Equal(new[] { "+420111", "+420222", "+420444" }, Members(Import(10, false, true)));
        }
    }
}
