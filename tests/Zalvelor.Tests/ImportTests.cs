/*
 * Runs a full import for each source type against the local server on port 18080 and checks the
 * Skype contact list written under the temporary application data folder. Each source type gets
 * its settings from its source specific and a controller from SyncControllerFactory, keyed by the
 * name of the settings' SyncType. The test then calls DoTheJob, and a second set of settings with
 * a wrong password checks that authentication is refused. Fake mode takes the same settings but
 * uses a factory built with true.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ServiceStandIn;
using Xunit;
using Zalvelor.Controller;
using Zalvelor.Enablers;
using Zalvelor.GuiComponents;
using Zalvelor.GuiComponents.SyncHelpers;

namespace Zalvelor.Tests
{
    /// <summary>
    /// An import as SyncStarter runs it: the source specific builds the settings from the saved
    /// connection, the sync config (whose URLs point at localhost:18080) gives the controller.
    /// </summary>
    public sealed class ImportTests : IDisposable
    {
        /// <summary>
        /// The file the Skype side writes its contact list to; the import test reads the group
        /// members from it.
        /// </summary>
        private static readonly string contactList = Path.Combine(TempAppData.Folder, "SKYPE4COMLib", "Skype.xml");
        private readonly StandInServer server = new StandInServer();

        public ImportTests()
        {
            server.Start(18080, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
        }

        public void Dispose()
        {
            server.Stop();
        }

        /// <summary>
        /// A fresh container for each call gives the source specific empty user settings; the same
        /// connection, with one URL, is used for every source type.
        /// </summary>
        private static SyncSettings Settings(SourceType sourceType, string password)
        {
            using (IContainerDecorator container = WindsorHelper.InitContainer(new RuntimeSettings()))
            {
                container.Resolve<ISettingsHelper>().UserSettings = new UserSettings();
                var connection = new SourceConnection
                {
                    Name = "test", UserName = "demo", Password = password, SkipFaxNumbers = true,
                    Url = "http://localhost:18080/syncml/zyb", TargetContactsDb = "./contacts"
                };
                return container.Resolve<ISourceSpecificsContainer>()[sourceType].InitSettings(connection);
            }
        }

        [Theory]
        [InlineData(SourceType.Zyb)]
        [InlineData(SourceType.MemoToo)]
        [InlineData(SourceType.Plaxo)]
        [InlineData(SourceType.Yahoo)]
        public void Import_PutsEachPhoneIntoTheSkypeGroup_AndAWrongPasswordIsRefused(SourceType sourceType)
        {
            // Deleting the list first means the group holds only what this import added.
            File.Delete(contactList);
            SyncSettings settings = Settings(sourceType, "secret");
            ISyncController controller = new SyncControllerFactory(false).GetObject<ISyncController>(settings.SyncType.ToString());

            // The extension-removing converter is the only one applied to the numbers.
            SyncStatus status = controller.DoTheJob(settings, new INumberConverter[] { new ConverterRemoveExtension() });

            Assert.Equal(SyncReturnType.Success, status.ResultStatus);
            var members = XElement.Load(contactList).Elements("group").Single().Elements("user").Select(u => u.Value).ToList();
            // The list must hold exactly one group, with 16 numbers from the served data.
            Assert.Equal(16, members.Count);
            Assert.Contains("+420222333444", members);
            Assert.DoesNotContain("+420222333445", members);

            SyncSettings wrong = Settings(sourceType, "wrong");
            Assert.Equal(SyncReturnType.InvalidUserNamePassword,
                new SyncControllerFactory(false).GetObject<ISyncController>(wrong.SyncType.ToString()).CheckAuthentication(wrong).ResultStatus);
        }

        [Fact]
        public void FakeMode_ImportsTheFakeSourceWithoutSkype()
        {
            SyncSettings settings = Settings(SourceType.Zyb, "secret");
            // A factory built with true gives the fake controller, whose check reports three
            // contacts for the same settings.
            ISyncController controller = new SyncControllerFactory(true).GetObject<ISyncController>(settings.SyncType.ToString());

            Assert.Equal(SyncReturnType.Success, controller.DoTheJob(settings, new INumberConverter[0]).ResultStatus);
            Assert.Equal(3, controller.CheckAuthentication(settings).Count);
        }
    }
}
