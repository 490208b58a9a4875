/*
 * Implements the shell actions behind the GUI. URLs and the log file are opened by starting a
 * process through the shell, and message boxes are shown with fixed captions. URL opening is
 * queued to the thread pool so the caller returns at once, and each process start catches and logs
 * its own exceptions instead of raising them. The help, site and converters addresses come from
 * the application settings of the injected settings helper. Static variants let code without an
 * instance open URLs and show errors.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Threading;
using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;

namespace Zalvelor.GuiComponents
{
    public class ShellHelper : IShellHelper
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Name of the log4net appender whose file OpenLog shows, matched case-insensitively.
        /// </summary>
        private const string FileAppenderLoggerName = "LogFileAppender";

        private readonly ISettingsHelper settingsHelper;

        public ShellHelper(ISettingsHelper settingsHelper)
        {
            this.settingsHelper = settingsHelper;
        }

        public void OpenUrl(Uri uri)
        {
            // Goes through the string form of the Uri, so both overloads take the same queued
            // path.
            OpenUrl(uri.ToString());
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", MessageId = "0#")]
        public void OpenUrl(string urlString)
        {
            OpenUrlStatic(urlString);
        }

        /// <summary>
        /// Returns before the URL opens; failures inside the queued work are logged by
        /// StartProcess, and this catch covers only the queuing itself.
        /// </summary>
        public static void OpenUrlStatic(string urlString)
        {
            try
            {
                ThreadPool.QueueUserWorkItem(delegate { StartProcess(urlString, null); });
            }
            catch (Exception e)
            {
                log.Error("Exception during opening Url (thread staring): ", e);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static void StartProcess(string processName, string arguments)
        {
            try
            {
                Process process = new Process();
                // With UseShellExecute the file name may be a URL or a document, which opens in
                // its registered handler.
                process.StartInfo.FileName = processName;
                // Null or empty arguments leave StartInfo.Arguments at its default.
                if (!string.IsNullOrEmpty(arguments))
                {
                    process.StartInfo.Arguments = arguments;
                }

                process.StartInfo.CreateNoWindow = false;
                process.StartInfo.UseShellExecute = true;

                process.Start();
                // Releases the handle of the started process; the process itself runs on.
                process.Dispose();
            }
            catch (Exception e)
            {
                log.ErrorFormat("Exception StartProcess: process: [{0}], argument:[{1}], exception:{2}", processName, arguments, e);
            }
        }

        public void OpenHelp()
        {
            OpenUrl(settingsHelper.ApplicationSettings.GeneralSupportUrl);
        }

        public void OpenSite()
        {
            OpenUrl(settingsHelper.ApplicationSettings.GeneralUrl);
        }

        public void OpenInternationalConvertersUrl()
        {
            OpenUrl(settingsHelper.ApplicationSettings.InternationalConvertersUrl);
        }

        public string SiteUrl
        {
            get { return settingsHelper.ApplicationSettings.GeneralUrl; }
        }

        private static string ComposeLogFileName()
        {
            Hierarchy hierarchy = (Hierarchy) LogManager.GetRepository();
            log4net.Appender.IAppender[] appenders = hierarchy.GetAppenders();
            string filename = string.Empty;
            // Scans every appender; if several match the name, the last one's file wins, and with
            // no match the empty string is returned.
            foreach (log4net.Appender.IAppender appender in appenders)
            {
                if (string.Compare(appender.Name, FileAppenderLoggerName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // The cast requires the matching appender to be a FileAppender, and File is
                    // its configured path.
                    FileAppender fileAppender = (FileAppender)appender;
                    filename = fileAppender.File;
                }
            }

            return filename;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void OpenLog()
        {
            try
            {
                string fileName = ComposeLogFileName();
                // An empty name means no matching appender was found, so nothing opens.
                if (!string.IsNullOrEmpty(fileName))
                {
                    // Unlike URLs, the log opens on the calling thread, with the file name as
                    // notepad's argument.
                    StartProcess("notepad.exe", fileName);
                }
            }
            catch (Exception e)
            {
                log.Error("Exception during opening log file.", e);
            }
        }

        public void ShowErrorMessageBox(string message)
        {
            ShowErrorMessageBoxStatic(message);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1300:SpecifyMessageBoxOptions")]
        public bool ShowQuestionYesNoMessageBox(string message)
        {
            var responseCode = System.Windows.Forms.MessageBox.Show(message, "Zalvelor", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
            // Only an explicit Yes returns true; No returns false.
            return System.Windows.Forms.DialogResult.Yes == responseCode;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1300:SpecifyMessageBoxOptions")]
        public void ShowInfoMessageBox(string message)
        {
            System.Windows.Forms.MessageBox.Show(message, "Zalvelor", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1300:SpecifyMessageBoxOptions")]
        public static void ShowErrorMessageBoxStatic(string message)
        {
            // Error boxes use their own caption, unlike the question and info boxes.
            System.Windows.Forms.MessageBox.Show(message, "Zalvelor application error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }
    }
}
