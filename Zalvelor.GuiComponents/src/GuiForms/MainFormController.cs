/*
 * Drives the main window: it turns settings, licensing and sync progress into view state, and
 * routes the view's actions to the settings, shell, GUI and sync helpers. The constructor
 * subscribes to the sync starter's events and registers itself with the view. Init then loads the
 * license, size, position and connection list, and WindowTheFirstTimeShown finishes start-up once
 * the form is shown. Sync callbacks are posted to the synchronization context captured at
 * construction before they touch the view. The isImportInProgress flag links StartImport, the
 * finish handler and CanClose, and tray hiding runs through ResizeEvent, HideOrRestoreInTray and
 * IsFormInTray.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Zalvelor.GuiComponents.Drm;
using Zalvelor.GuiComponents.WindowCommunication;
using log4net;
using Zalvelor.Globals;

namespace Zalvelor.GuiComponents.GuiForms
{
    public class MainFormController : IMainFormController
    {
        #region Private members
 
        /// <summary>
        /// Set only by UpdateLicense. Until Init runs it holds default(DrmResult), which
        /// IsPurchased and StartImport would then read.
        /// </summary>
        private DrmResult currentDrmLicense;
        private readonly IGuiHelper guiHelper;
        private readonly IViewMainForm view;
        private readonly ISyncStarter syncStarter;
        private readonly ISettingsHelper settingsHelper;
        private readonly IShellHelper shellHelper;
        private readonly IRegistryKeyDrmHelper drmHelper;
        /// <summary>
        /// True from StartImport until the sync starter reports completion. CanClose reads it to
        /// ask about a running import and to cancel it.
        /// </summary>
        private bool isImportInProgress;
        private readonly bool isAutoStart;
        /// <summary>
        /// Captured from the thread that creates the controller, and again in the constructor. The
        /// sync event handlers Post their view updates to it instead of calling the view directly.
        /// </summary>
        private readonly SynchronizationContext syncCtx = SynchronizationContext.Current;
        /// <summary>
        /// Set by ExplicitExit so that CanClose treats the following close as intended and skips
        /// the confirmation question.
        /// </summary>
        private bool isExplicitExit;
        /// <summary>
        /// Held in a field so the messaging window and its ShowWindowMessageReceived subscription
        /// stay referenced for as long as the controller lives.
        /// </summary>
        private WindowMessagingWindow windowMessagingWindow;
        private bool isTraybarMinimizationSupported;

        #endregion

        #region Constructor
        public MainFormController(IGuiHelper guiHelper, ISettingsHelper settingsHelper, ISyncStarter syncStarter,
                                  IShellHelper shellHelper, IRegistryKeyDrmHelper drmHelper, IViewMainForm view,
                                  RuntimeSettings runtimeSettings)
        {
            this.guiHelper = guiHelper;
            this.settingsHelper = settingsHelper;
            this.shellHelper = shellHelper;
            this.drmHelper = drmHelper;
            syncCtx = SynchronizationContext.Current;

            this.syncStarter = syncStarter;
            syncStarter.ProgressChangedEvent += SyncProgressChangedEvent;
            syncStarter.ProgressFinishedEvent += SyncFinishedEvent;

            this.view = view;
            view.Controller = this;

            isTraybarMinimizationSupported = runtimeSettings.IsTrayBarMinimizationSupported;
            isAutoStart = runtimeSettings.IsAutoStart;
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Initialize method
        /// </summary>
        public void Init()
        {
            // UpdateLicense stores the license that IsPurchased and StartImport later read, so
            // Init has to run before any import starts.
            InitMessagingHelper();
            UpdateLicense();
            ResizeAndPosition(settingsHelper.GuiSettings);
            RefreshSources(settingsHelper.UserSettings);
            RefreshScheduledElements();
            SetNotifyIconVizibility();
            SetControlesBaseOnSettings();
        }

        private void SetControlesBaseOnSettings()
        {
            view.MakeImportOnly = settingsHelper.UserSettings.MakeImportOnly;
        }

        private void SetNotifyIconVizibility()
        {
            // The tray icon follows tray support only here. Changing
            // IsTrayBarMinimizationSupported after Init does not update the icon's visibility.
            view.NotifyIconVisible = isTraybarMinimizationSupported;
        }

        public IViewMainForm View
        {
            get { return view; }
        }

        private void InitMessagingHelper()
        {
            // Its ShowWindowMessageReceived event is handled by On_ShowWindowMessage, which brings
            // the form back only when it is minimized.
            windowMessagingWindow = new WindowMessagingWindow();
            windowMessagingWindow.ShowWindowMessageReceived += On_ShowWindowMessage;
        }

        ///<summary> 
        /// Logger. 
        /// </summary> 
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        private void MinimizeIfAutoStart()
        {
            if (isAutoStart)
            {
                // Hides the form and removes it from the taskbar so it lives only in the tray; minimized
                // after, as a Resize while Mono recreates the handle would leave the new one on screen.
                RestoreOrMinimizeForm(false);
                view.WindowState = FormWindowState.Minimized;
            }

            // Runs whether or not the form was hidden. After an auto-start the form is not
            // visible, so the tray menu reads "Open"; otherwise it reads "Hide".
            SetTraybarMenuOpenItemText();
        }

        public ISettingsHelper SettingsHelper
        {
            get { return settingsHelper; }
        }

        public bool IsAutoStart
        {
            get { return isAutoStart; }
        }

        public void RefreshScheduledElements()
        {
            // Example: with scheduled imports switched on, the link reads "Schedule imports
            // (enabled)".
            string enabledString = settingsHelper.UserSettings.ScheduledImportEnabled ? "enabled" : "disabled";
            view.ScheduledLinkText = string.Format(Constants.LogFormatProvider, "Schedule imports ({0})",
                                                   enabledString);
        }

        private void SyncProgressChangedEvent(SyncReportProgress syncReportProgress)
        {
            SendOrPostCallback callback = c => view.AddLogRecord(syncReportProgress);
            syncCtx.Post(callback, null);
        }

        private void SyncFinishedEvent(bool isSuccess)
        {
            // Cleared before the view is updated, so CanClose stops asking about an import that
            // has ended, even one that failed.
            isImportInProgress = false;
            if (isSuccess)
            {
                SaveLastSyncVersion();
            }

            // The lambda reads isImportInProgress when the posted callback runs, not at the moment
            // it is posted.
            SendOrPostCallback callback = c => view.ImportInProgress(isImportInProgress);
            syncCtx.Post(callback, null);
        }

        private void SaveLastSyncVersion()
        {
            // Saving happens only when the stored version differs, so repeated successful syncs on
            // the same version do not rewrite the GUI settings.
            if (settingsHelper.GuiSettings.LastSyncedVersion != guiHelper.Version)
            {
                settingsHelper.GuiSettings.LastSyncedVersion = guiHelper.Version;
                settingsHelper.SaveAndLoadGuiSettings();
            }
        }

        public void StartImport(string text)
        {
            // The flag and the view are set to busy before the sync starts, so the busy state is
            // already in place when the finish handler runs.
            isImportInProgress = true;
            view.ImportInProgress(isImportInProgress);
            // Passes whether the current license is anything other than Purchased, together with
            // the first-start flag from guiHelper.
            syncStarter.StartSyncThread(text, !IsPurchased, guiHelper.IsFirstStart);
        }

        private void UpdateLicense()
        {
            // Example: a Trial result gives the title "<product> (Trial mode)". SkypeNotRunning
            // falls through to the default name and also gets the extra sentence appended.
            currentDrmLicense = drmHelper.GetLicense();
            guiHelper.LicenseName = GetLicenseName(currentDrmLicense);
            string newText = string.Format(Constants.LogFormatProvider, "{0} ({1})", guiHelper.ProductName, guiHelper.LicenseName);
            if (currentDrmLicense == DrmResult.SkypeNotRunning)
            {
                newText += ". Probably Skype is not running.";
            }

            view.Text = newText;

            // Any result other than Purchased, Trial included, shows the purchase link and the
            // license key menu item.
            bool isNotPurchased = currentDrmLicense != DrmResult.Purchased;
            view.PurchasedLinkVisible = isNotPurchased;
            view.MenuItemLicenseKeyVisible = isNotPurchased;
        }

        private static string GetLicenseName(DrmResult drmLicense)
        {
            // Only Purchased and Trial have names of their own; every other result reads "Unknown
            // purchased mode".
            switch (drmLicense)
            {
                case DrmResult.Purchased:
                    return "Purchased mode";

                case DrmResult.Trial:
                    return "Trial mode";

                default:
                    return "Unknown purchased mode";
            }
        }

        public void FormClosed()
        {
            // The tray icon is hidden first, then the window's place and size are saved for the
            // next start.
            view.NotifyIconVisible = false;
            SaveLocation();
        }

        private void SaveLocation()
        {
            GuiSettings settings = settingsHelper.GuiSettings;

            // Whatever Location and Size the view reports at closing are written, then saved
            // through SaveAndLoadGuiSettings.
            settings.MainFormPosition = view.Location;
            settings.MainFormSize = view.Size;

            settingsHelper.SaveAndLoadGuiSettings();
        }

        public void OpenSite()
        {
            shellHelper.OpenSite();
        }

        public void OpenAboutWindow()
        {
            guiHelper.OpenAboutWindow();
        }

        public void OpenLicenseKeyWindow()
        {
            guiHelper.OpenLicenseKeyWindow();
        }

        public void VerboseLogging(bool isEnabled)
        {
            guiHelper.SetLogDebugLevel(isEnabled);
        }

        public void SettingChangedMakeImportOnly(bool makeImportOnly)
        {
            settingsHelper.UserSettings.MakeImportOnly = makeImportOnly;
            settingsHelper.SaveAndLoadUserSettings();
        }

        public void ShowLog()
        {
            shellHelper.OpenLog();
        }

        public void ShowHelp()
        {
            shellHelper.OpenHelp();
        }

        public void OpenUrl(string url)
        {
            shellHelper.OpenUrl(url);
        }

        private void OpenUrl(Uri uri)
        {
            shellHelper.OpenUrl(uri);
        }

        private bool IsPurchased
        {
            get { return DrmResult.Purchased == currentDrmLicense; }
        }

        public void CancelImport()
        {
            syncStarter.Cancel();
        }

        public void CreateOrEditConnection(string connectionName)
        {
            // The wizard reports whether the user settings changed, and the source list is rebuilt
            // only in that case.
            bool userSettingsChanged = guiHelper.OpenSourceWizard(connectionName);
            if (userSettingsChanged)
            {
                RefreshSources(settingsHelper.UserSettings);
            }
        }

        public void DeleteConnection(string connectionName)
        {
            // An empty name skips both the question and the deletion, but the list is still
            // rebuilt and the buttons are refreshed.
            if (!string.IsNullOrEmpty(connectionName))
            {
                string finalText = string.Format(Constants.LogFormatProvider, "Delete {0} connection?",
                                                 connectionName);
                bool agreed = shellHelper.ShowQuestionYesNoMessageBox(finalText);
                if (agreed)
                {
                    // Deleting also clears the default connection name when it matches, so the
                    // rebuild then selects the first entry.
                    settingsHelper.UserSettings.DeleteConnectionByName(connectionName);
                    settingsHelper.SaveAndLoadUserSettings();
                }
            }

            RefreshSources(settingsHelper.UserSettings);
        }

        public void ResizeAndPosition(GuiSettings settings)
        {
            // fixed size
            view.MinimumSize = view.Size;

            // MinimumSize was taken from the designer size just above, so a saved size smaller
            // than that cannot shrink the form below it. Size.IsEmpty means 0 x 0, in which case
            // the designer size is kept.
            if (!settings.MainFormSize.IsEmpty)
            {
                view.Size = settings.MainFormSize;
            }

            Rectangle desktopBounds = view.GetScreenWorkingArea();
            // Only the saved top-left corner has to lie inside the working area. Point.IsEmpty is
            // true for (0, 0), so a form saved exactly at the origin is centred as well.
            if (settings.MainFormPosition.IsEmpty || !desktopBounds.Contains(settings.MainFormPosition))
            {
                view.StartPosition = FormStartPosition.CenterScreen;
            }
            else
            {
                // The designer's CenterScreen would otherwise win over the saved place (Mono centres after Load).
                view.StartPosition = FormStartPosition.Manual;
                view.Location = settings.MainFormPosition;
            }
        }

        public void OpenHowToBuy()
        {
            OpenUrl(settingsHelper.ApplicationSettings.HowToByUrl);
        }

        public void OpenChatWithSupport()
        {
            OpenUrl(settingsHelper.SkypeChatUri);
        }

        public void OpenWhatsNew()
        {
            OpenUrl(settingsHelper.GetWhatsNewUri(guiHelper.Version));
        }

        public bool CanClose(CloseReason closeReason)
        {
            // True only for a close the user started that did not come through ExplicitExit.
            // Closes for other reasons, such as a system shutdown, never ask.
            bool isClosedFromClickedCloseButton = !isExplicitExit && closeReason == CloseReason.UserClosing;
            if (isClosedFromClickedCloseButton && isImportInProgress)
            {
                bool result =
                    shellHelper.ShowQuestionYesNoMessageBox(
                        "Synchronization process was not finished. Do you want to cancel the synchronization process?");
                // Answering No keeps the form open with the import still running.
                if (!result)
                {
                    return false;
                }
            }

            // Reached for every allowed close, so an import still running during an explicit exit
            // or a shutdown is cancelled without a question.
            if (isImportInProgress)
            {
                CancelImport();
            }

            return true;
        }

        private void RestoreOrMinimizeForm(bool makeFormVisible)
        {
            // Hiding leaves WindowState as it is; only restoring sets it back to Normal.
            view.ShowInTaskbar = makeFormVisible;
            view.Visible = makeFormVisible;

            if (makeFormVisible)
            {
                view.WindowState = FormWindowState.Normal;
                if (view.Visible && !view.Focused)
                {
                    view.Activate();
                }
            }
        }

        private void RefreshButtons(bool sourceAvailable)
        {
            // Edit, delete and import all need a selected source, so all three follow whether the
            // list has any entry.
            view.LinkEditEnabled = sourceAvailable;
            view.LinkDeleteEnabled = sourceAvailable;
            view.ButtonImportEnabled = sourceAvailable;
        }

        private void RefreshSources(UserSettings userSettings)
        {
            var sources = view.SourceCollection;
            // The combo list is rebuilt from scratch, in the order of the settings' connection
            // list.
            sources.Clear();

            foreach (SourceConnection sourceConnection in userSettings.SourceConnections)
            {
                sources.Add(sourceConnection.Name);
            }

            bool sourceAvailable = sources.Count > 0;
            if (sourceAvailable)
            {
                // try default server connection if possible
                int foundIndex = 0;
                if (!string.IsNullOrEmpty(userSettings.DefaultConnectionName))
                {
                    // Example: if the view finds the default name at index 1, that entry is
                    // selected. A negative result, or no default name at all, selects index 0.
                    foundIndex = view.SourceComboBoxFindString(userSettings.DefaultConnectionName);
                }
                foundIndex = foundIndex < 0 ? 0 : foundIndex;
                view.ComboSourcesSelectedIndex = foundIndex;
            }
            RefreshButtons(sourceAvailable);
        }

        public void OpenScheduleDialog()
        {
            // The schedule link text is refreshed after OpenScheduleWindow returns, so it shows
            // any change to the scheduled-import setting.
            guiHelper.OpenScheduleWindow();
            RefreshScheduledElements();
        }

        public void HideOrRestoreInTray()
        {
            // A minimized or hidden form is restored; anything else is minimized first and then
            // hidden to the tray.
            bool makeFormVisible = IsFormInTray;
            if (!makeFormVisible)
                view.WindowState = FormWindowState.Minimized;

            RestoreOrMinimizeForm(makeFormVisible);
            // Mono raises no Resize when a shown form's state already reads Normal.
            SetTraybarMenuOpenItemText();
        }

        public void ExplicitExit()
        {
            // The flag is set before Close because closing consults CanClose, which reads it.
            isExplicitExit = true;
            view.Close();
        }


        public void ResizeEvent()
        {
            // Without tray support, a minimized form stays an ordinary minimized window and the
            // tray menu text is left alone.
            if (!isTraybarMinimizationSupported) return;
            bool formMinimized = view.WindowState == FormWindowState.Minimized;
            if (formMinimized)
            {
                // A form the user minimized is then hidden and removed from the taskbar.
                RestoreOrMinimizeForm(false);
            }

            SetTraybarMenuOpenItemText();
        }

        public void NotifyIconMouseDoubleClicked(MouseButtons buttons)
        {
            // Only a left double-click toggles the tray state; a right single click opens the
            // context menu.
            if (MouseButtons.Left == buttons)
            {
                HideOrRestoreInTray();
            }
        }

        public void NotifyIconMouseClicked(MouseButtons buttons)
        {
            if (MouseButtons.Right == buttons)
            {
                view.ShowContextStripMenu();
            }
        }
        #endregion

        #region Events handler

        private void On_ShowWindowMessage()
        {
            log.Debug("ShowWindow message received");

            // Only a form whose WindowState reads Minimized is restored; a visible normal form is
            // left as it is.
            if (view.WindowState == FormWindowState.Minimized)
            {
                HideOrRestoreInTray();
            }
        }
        #endregion

        #region Private methods
        private void SetTraybarMenuOpenItemText()
        {
            view.TrayBarMenuOpenItemText = IsFormInTray ? "Open" : "Hide";
        }

        /// <summary>
        /// Minimized or hidden (under Mono a hidden form's WindowState need not read Minimized).
        /// </summary>
        private bool IsFormInTray
        {
            get { return view.WindowState == FormWindowState.Minimized || !view.Visible; }
        }
        #endregion
        #region Properties
        public bool IsTrayBarMinimizationSupported
        {
            get { return isTraybarMinimizationSupported; }
            set { isTraybarMinimizationSupported = value; }
        }
        #endregion

        public void WindowTheFirstTimeShown()
        {
            // Not in Init: hiding to the tray recreates the handle, which hangs Mono while the form loads.
            if (isTraybarMinimizationSupported)
            {
                MinimizeIfAutoStart();
            }
            // Called whether or not the tray is supported and whether or not the application
            // auto-started.
            guiHelper.OptionalShowWhatsNew();
        }
    }
}
