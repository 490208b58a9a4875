/*
 * Starts the application and opens its top-level windows; Init must run first. Init reads the
 * product name and version from this assembly, logs the environment, attaches the event-firing
 * appender to the "PublicLog" logger, loads settings and applies the auto-start flag. Each Open
 * method creates its window or controller through the generic factory, shows it modally (the main
 * form through Application.Run), and releases it to the factory in a finally block. The wizard,
 * schedule, license and about windows also catch exceptions, logging them and showing an error
 * box.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using Zalvelor.GuiComponents.GuiForms;
using Zalvelor.Globals;
using System.Diagnostics.CodeAnalysis;
using SampleAppendersApp.Appender;
using log4net.Core;
using log4net.Repository.Hierarchy;
using Microsoft.Win32;

namespace Zalvelor.GuiComponents
{
    public class GuiHelper : IGuiHelper
    {
        private static readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IShellHelper shellHelper;
        private readonly ISettingsHelper settingsHelper;
        private readonly IAutoStart autoStart;
        private readonly IGenericFactory factory;

        private string version;
        private string productName;
        private string licenseName;

        public GuiHelper(ISettingsHelper settingsHelper, IShellHelper shellHelper, IAutoStart autoStart, IGenericFactory factory)
        {
            this.factory = factory;
            this.settingsHelper = settingsHelper;
            this.shellHelper = shellHelper;
            this.autoStart = autoStart;
        }

        public void Init()
        {
            // Must run before LogEnvironment, which logs Version, and before anything else that
            // compares against Version.
            LoadProductNameAndVersion();
            LogEnvironment();
            InitGuiLogger();
            // Settings are loaded before UserSettings is read, because AutoStartEnabled comes from
            // them.
            settingsHelper.LoadSettings();
			autoStart.Enabled = settingsHelper.UserSettings.AutoStartEnabled;
        }

        private void LogEnvironment()
        {
            log.InfoFormat("OS version: [{0}]", Environment.OSVersion);
            log.InfoFormat("Processor architecture: [{0}]", Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE"));
            log.InfoFormat("Zalvelor version: [{0}]", Version);
        }

        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        public IShellHelper ShellHelper
        {
            get { return shellHelper; }
        }

        public ISettingsHelper SettingsHelper
        {
            get { return settingsHelper; }
        }

        public string ProductName
        {
            get
            {
                return productName;
            }
        }

        public void OpenFirstWindow()
        {
			// With no saved source connections, the wizard opens for a new connection before the
			// main window. Its result is ignored and the main window opens anyway.
			if (settingsHelper.UserSettings.SourceConnections.Count == 0)
	        {
                 OpenSourceWizard(null);
	        }
			
			IMainFormController mainFormController = null;
            try
            {
                mainFormController = factory.Create<IMainFormController>();
                // Application.Run blocks in the message loop until the main form closes, so the
                // controller is released only at shutdown.
                Application.Run((Form)mainFormController.View);
            }
            finally
            {
                if (mainFormController != null)
                {
                    factory.Release(mainFormController);
                }
            }
        }

        /// <summary>
        /// FireEventAppender's constructor records itself as FireEventAppender.Instance, which lets
        /// other code reach this appender and subscribe to MessageLoggedEvent. ActivateOptions is
        /// called before the appender is attached, as log4net expects. Only events at Info or above
        /// logged under "PublicLog" reach it.
        /// </summary>
        private static void InitGuiLogger()
        {
            FireEventAppender eventAppender = new FireEventAppender();
            eventAppender.ActivateOptions();

            // The cast relies on the default log4net repository being a Hierarchy.
            Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository();
            Logger logger = (Logger)hierarchy.GetLogger("PublicLog");
            logger.Level = Level.Info;
            logger.AddAppender(eventAppender);
        }


        /// <summary>
        /// Changes only the root level. The "PublicLog" logger keeps its own Info level, so the GUI
        /// appender is unaffected.
        /// </summary>
        public void SetLogDebugLevel(bool isEnabled)
        {
            Level newLevel = isEnabled ? Level.Debug : Level.Info;
            Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository();
            hierarchy.Root.Level = newLevel;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public bool OpenSourceWizard(string connectionName)
        {
            IWizardController connectionsController = null;
            try
            {
                SourceConnection connection = null;
                if (connectionName != null)
                {
                    connection = settingsHelper.UserSettings.GetConnectionByName(connectionName);
                    if (connection == null)
                    {
                        string exceptionMessage = string.Format(Constants.LogFormatProvider,
                                                                "Connection  [{0}] was not found in connection lists. ",
                                                                connectionName);
                        log.ErrorFormat("{0}. UserSettings: {1}", exceptionMessage, settingsHelper.UserSettings);
                        shellHelper.ShowErrorMessageBox(exceptionMessage +
                                                            "Please contact Zalvelor support on http://support.example/support.");
                        return true;
                    }
                }

                connectionsController = factory.Create<IWizardController>();
                return connectionsController.ShowDialog(connection);
            }
            catch (Exception exception)
            {
                log.ErrorFormat(
                    "Exception during editing or creation connection: ConnectionName=[{0}](null means new connection), Exception: {1}",
                    connectionName, exception);
                log.DebugFormat("Used settings: {0}", settingsHelper.UserSettings);
                shellHelper.ShowErrorMessageBox("Error during editing or creation connection: " + exception.Message);
                return false;
            }
            finally
            {
                if (connectionsController != null)
                {
                    factory.Release(connectionsController);
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void OptionalShowWhatsNew()
        {
            IWhatsNew whatsNewController = null;
            try
            {
                GuiSettings guiSettings = settingsHelper.GuiSettings;
                if (guiSettings.WhatsNewVersion == Version)
                {
                    return;
                }
                whatsNewController = factory.Create<IWhatsNew>();
                whatsNewController.ShowDialog();
                // Shown again at the next start until the user unticks "show next time".
                if (!whatsNewController.ShowNextTime)
                {
                    guiSettings.WhatsNewVersion = Version;
                    settingsHelper.SaveAndLoadGuiSettings();
                }
            }
            catch (Exception exception)
            {
                log.Error("Exception in What's new window", exception);
            }
            finally
            {
                if (whatsNewController != null)
                {
                    factory.Release(whatsNewController);
                }
            }
        }

        // Read the program name  
        private void LoadProductNameAndVersion()
        {
            // GetExecutingAssembly is the assembly that contains GuiHelper, not necessarily the
            // program's entry assembly.
            Assembly myAssembly = Assembly.GetExecutingAssembly();

            object[] atts = myAssembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
            if (atts.Length == 0)
            {
                productName = ""; // Default Name  
            }
            else
            {
                productName = ((AssemblyProductAttribute)atts[0]).Product;
            }

			Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

		}

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void OpenScheduleWindow()
        {
            IScheduleFormsController scheduleFormsController = null;
            try
            {
                scheduleFormsController = factory.Create<IScheduleFormsController>();
                scheduleFormsController.View.ShowDialog();
            }
            catch (Exception exception)
            {
                log.ErrorFormat("Exception during Open OpenScheduled Import Window: {0}", exception);
                shellHelper.ShowErrorMessageBox("Error during setting scheduled import: " + exception.Message);
            }
            finally
            {
                if (scheduleFormsController != null)
                {
                    factory.Release(scheduleFormsController);
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void OpenLicenseKeyWindow()
        {
            LicenseKey licenseKeyForm = null;
            try
            {
                // LicenseKey and AboutBox are created from the factory as concrete forms rather
                // than interfaces, and are released in finally like the controllers.
                licenseKeyForm = factory.Create<LicenseKey>();
                licenseKeyForm.ShowDialog();
            }
            catch (Exception exception)
            {
                log.ErrorFormat("Exception in LicenseKey window. Exception: {0}", exception);
                shellHelper.ShowErrorMessageBox("Error during opening Licensing key window. Please contact Zalvelor support on http://support.example/support.");
            }
            finally
            {
                if (licenseKeyForm != null)
                {
                    factory.Release(licenseKeyForm);
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void OpenAboutWindow()
        {
            AboutBox about = null;
            try
            {
                about = factory.Create<AboutBox>();
                about.ShowDialog();
            }
            catch (Exception exception)
            {
                log.Error("Exception in About window", exception);
                shellHelper.ShowErrorMessageBox("Error during opening About window. Please contact Zalvelor support on http://support.example/support.");
            }
            finally
            {
                if (about != null)
                {
                    factory.Release(about);
                }
            }
        }

		public bool IsFirstStart
		{
			// True whenever the last version recorded as synced differs from the running Version,
			// including when no version has been recorded yet.
			get { return settingsHelper.GuiSettings.LastSyncedVersion != Version; }
		}

        public IGenericFactory Factory
        {
            get { return factory; }
        }

        public string LicenseName
        {
            get
            {
                return licenseName;
            }
            set
            {
                licenseName = value;
            }
        }
    }
}
