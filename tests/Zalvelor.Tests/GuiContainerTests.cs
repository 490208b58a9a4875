/*
 * Builds the application's Windsor container and checks the main window it produces: the title in
 * trial mode, where the window opens, and how it hides to and returns from the tray. The settings
 * helper gets UserSettings and GuiSettings before the factory creates any controller, and both
 * container tests keep that order. The last test builds a Plaxo source specific by hand and checks
 * which saved choices reach the import settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;
using Zalvelor.Controller;
using Zalvelor.GuiComponents;
using Zalvelor.GuiComponents.Drm;
using Zalvelor.GuiComponents.GuiForms;
using Zalvelor.GuiComponents.SyncHelpers;

namespace Zalvelor.Tests
{
    public class GuiContainerTests
    {
        [Fact]
        public void Container_CreatesTheMainWindow_WhoseTitleShowsTrialMode()
        {
            using (IContainerDecorator container = WindsorHelper.InitContainer(new RuntimeSettings()))
            {
                Assert.NotNull(container.Resolve<IGuiHelper>());
                var settingsHelper = container.Resolve<ISettingsHelper>();
                settingsHelper.UserSettings = new UserSettings();
                settingsHelper.GuiSettings = new GuiSettings();

                var factory = container.Resolve<IGenericFactory>();
                // Creating the schedule forms controller checks that the factory can build that
                // view as well as the main one.
                Assert.NotNull(factory.Create<IScheduleFormsController>().View);
                IMainFormController controller = factory.Create<IMainFormController>();
                controller.Init();

                Assert.EndsWith("(Trial mode)", controller.View.Text);
                ((IDisposable)controller.View).Dispose();
            }
        }

        [Fact]
        public void MainWindow_OpensAtItsSavedPlace_AndAutostartHidesItToTheTray()
        {
            // The saved place and size must reappear after Show; the second run starts with
            // default GuiSettings.
            var saved = new GuiSettings { MainFormPosition = new Point(100, 120), MainFormSize = new Size(700, 500) };
            ShowMainWindow(new RuntimeSettings(), saved, (controller, form) =>
            {
                Assert.Equal(saved.MainFormPosition, form.Location);
                Assert.Equal(saved.MainFormSize, form.Size);
            });
            // Autostart with tray support opens the window hidden and minimised, with the tray
            // menu offering Open.
            ShowMainWindow(new RuntimeSettings { IsAutoStart = true, IsTrayBarMinimizationSupported = true }, new GuiSettings(), (controller, form) =>
            {
                Assert.False(form.Visible);
                Assert.Equal(FormWindowState.Minimized, form.WindowState);
                Assert.Equal("Open", controller.View.TrayBarMenuOpenItemText);

                controller.HideOrRestoreInTray();
                // DoEvents processes the pending window messages, so Visible and the menu text are
                // updated before the asserts.
                Application.DoEvents();
                Assert.True(form.Visible);
                Assert.Equal("Hide", controller.View.TrayBarMenuOpenItemText);

                // A left double click on the tray icon toggles the window like the menu item does,
                // hiding the restored window.
                controller.NotifyIconMouseDoubleClicked(MouseButtons.Left);
                Application.DoEvents();
                Assert.False(form.Visible);
                Assert.Equal("Open", controller.View.TrayBarMenuOpenItemText);

                controller.HideOrRestoreInTray();
                Application.DoEvents();
                Assert.True(form.Visible);
            });
        }

        /// <summary>
        /// Creates the main form through the container with the given settings, shows it, pumps
        /// messages once and hands the controller and form to the check. The form is disposed
        /// first, then the container.
        /// </summary>
        private static void ShowMainWindow(RuntimeSettings runtimeSettings, GuiSettings guiSettings, Action<IMainFormController, Form> check)
        {
            using (IContainerDecorator container = WindsorHelper.InitContainer(runtimeSettings))
            {
                var settingsHelper = container.Resolve<ISettingsHelper>();
                settingsHelper.UserSettings = new UserSettings();
                settingsHelper.GuiSettings = guiSettings;
                IMainFormController controller = container.Resolve<IGenericFactory>().Create<IMainFormController>();
                using (var form = (Form)controller.View)
                {
                    form.Show();
                    Application.DoEvents();
                    check(controller, form);
                }
            }
        }

        [Fact]
        public void ImportSettings_CarryTheSkypeGroupSkipFaxAndImportOnlyChoices()
        {
            // Only UserSettings is set; the Plaxo specific reads the Skype group name and the
            // import-only choice from it.
            var settingsHelper = new GuiComponents.Helpers.SettingsHelper
            {
                UserSettings = new UserSettings { SkypeDestinationGroupName = "Friends", MakeImportOnly = true }
            };
            var plaxo = new SourceSpecificPlaxo { SettingsHelper = settingsHelper };
            var connection = new SourceConnection { UserName = "user", Password = "secret", SkipFaxNumbers = true };

            // InitSettings merges the connection's credentials and fax choice with those user
            // settings into Plaxo settings.
            var settings = (UserNamePasswordSettings)plaxo.InitSettings(connection);

            Assert.Equal(SyncType.Plaxo, settings.SyncType);
            Assert.Equal("user", settings.UserName);
            Assert.Equal("secret", settings.Password);
            Assert.Equal("Friends", settings.SkypeGroup);
            Assert.True(settings.SkipFaxNumber);
            Assert.True(settings.MakeImportOnly);
        }
    }
}
