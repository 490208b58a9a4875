/*
 * Drives the wizard dialog's page sequence and turns the finished pages into a saved source
 * connection. ShowDialog stores the connection to edit, or null for a new one, and the view's Load
 * then calls Init. Init builds activePages from all pages the view holds, fills their controls and
 * shows the page at currentIndex. NextStep and ShowPrevious move currentIndex through activePages
 * and push a RefreshProperties to the view via UpdateAfter. On the last page, NextStep calls
 * Finish, which fills and validates the connection, stores the converter defaults, persists both
 * settings sets and closes the view, leaving SourceWasChanged set for ShowDialog to return.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using log4net;
using Zalvelor.GuiComponents.GuiForms;
using Zalvelor.Globals;
using Zalvelor.GuiComponents.Properties;
using Zalvelor.GuiComponents.SyncHelpers;
using Zalvelor.GuiComponents.CountryLocation;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;

namespace Zalvelor.GuiComponents
{

    public class WizardController : IWizardController, IControllerBase<INewSourceWizardView>
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly INewSourceWizardView view;
        private readonly ISettingsHelper settingsHelper;
        private readonly IShellHelper shellHelper;
        private readonly ICountryConverterLoader countryConverterLoader;
        
        /// <summary>
        /// Set only after Finish completes every save; ShowDialog returns it.
        /// </summary>
        private bool sourceWasChanged = false;
        
        /// <summary>
        /// Every page the view holds; activePages is the ordered subset currently walked, rebuilt
        /// by FillactivePages, and currentIndex points into it.
        /// </summary>
        private readonly ICollection<IBaseWizardPage> allPages;
        private readonly List<IBaseWizardPage> activePages = new List<IBaseWizardPage>();
        private int currentIndex;

        /// <summary>
        /// Source type used to build the page list for a new source until the select page reports
        /// another one.
        /// </summary>
        private SourceType activeSourceType = SourceType.Vodafone360;
        /// <summary>
        /// Must be set before FillactivePages runs, because GetWizardTypes reads it to choose
        /// between new and edit page lists.
        /// </summary>
        private bool isEditMode = false;

        private SourceConnection editedConnection;
        
        private readonly ISourceSpecificsContainer sourceSpecificsContainer;

        public WizardController(INewSourceWizardView view, 
            ISettingsHelper settingsHelper, 
            IShellHelper shellHelper, 
            ICountryConverterLoader countryConverterLoader, 
            ISourceSpecificsContainer sourceSpecificsContainer)
        {
            this.sourceSpecificsContainer = sourceSpecificsContainer;
            this.view = view;
            // Registering here, before the view is shown, gives the view a controller by the time
            // its Load handler calls Init.
            this.view.Controller = this;
            this.settingsHelper = settingsHelper;
            this.shellHelper = shellHelper;
            this.countryConverterLoader = countryConverterLoader;

            allPages = view.WizardPages;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Init()
        {
            try
            {
                // The choice between edit and new depends solely on whether ShowDialog received a
                // connection.
                if (editedConnection != null)
                {
                    isEditMode = true;
                    activeSourceType = editedConnection.TryToParseSourceType();

                    FillactivePages(activeSourceType);
                    InitControlsForEdit(editedConnection);

                    view.Text = string.Format(Constants.LogFormatProvider,
                        "Edit source [{0}]", editedConnection.Name);
                }
                else
                {
                    // for new - show the 'source types include page' first, and do stuff in order.
                    FillactivePages(activeSourceType);

                    InitControlsForNew();

                    view.Text = "Create new source for contacts import";
                }

                // Shows the page at currentIndex, which is zero on a first run; pages get their
                // controller reference only after this, in WireUpEventsAndDelegates.
                UpdateAfter(true);
                WireUpEventsAndDelegates();
            }
            catch (Exception e)
            {
                if (editedConnection == null)
                {
                    log.Error("Exception during initialization for creation of new source.", e);
                }
                else
                {
                    log.ErrorFormat("Exception during initialization for  editing of [{0}]. Exception: {1}", 
                        editedConnection, e);
                }
                shellHelper.ShowErrorMessageBox("Error during creation or editing synchronization source: " + e.Message +". Please contact support.");
                view.Close();
            }
    }

        public ISettingsHelper SettingsHelper
        {
            get { return settingsHelper; }
        }

        public INewSourceWizardView View
        {
            get { return view; }
        }

        public IBaseWizardPage CurrentPage
        {
            // Throws ArgumentOutOfRangeException from the list indexer while activePages is empty.
            get { return activePages[currentIndex]; }
        }

        public SourceConnection EditedConnection
        {
            get { return editedConnection; }
            set { editedConnection = value; }
        }

        public bool IsEditMode
        {
            get { return isEditMode; }
        }

        private void WireUpEventsAndDelegates()
        {
            // All pages are given the controller, including those not in activePages, so pages
            // that become active after a source type change already have it.
            foreach(IBaseWizardPage page in AllPages)
            {
                page.InitWizardController(this);
            }
        }

        public void WizardShouldRefreshControls()
        {
            // Passes false so button states and title are recomputed without calling Show on the
            // page again.
            UpdateAfter(false);
        }

        public void WizardShouldActivateWindow()
        {
            view.Activate();
        }

        /// <summary>
        /// Clears and rebuilds the list without touching currentIndex; FindPage throws if no page
        /// in AllPages matches a required type.
        /// </summary>
        private void FillactivePages(SourceType activeSource)
        {
            IList<Type> types = GetWizardTypes(activeSource, isEditMode);

            activePages.Clear();
            foreach (Type pageType in types)
            {
                IBaseWizardPage foundPage = FindPage(AllPages, pageType);
                activePages.Add(foundPage);
            }
        }

        /// <summary>
        /// For a new source the order is IFirstPage, ISelectSourceType, the source-specific pages,
        /// then IPhoneConverters; in edit mode the first two are left out, so editing starts on a
        /// source-specific page.
        /// </summary>
        private IList<Type> GetWizardTypes(SourceType sourceType, bool isEdit)
        {
            var wizTypes = new List<Type>();

            if(!isEdit)
            {
                wizTypes.Add(typeof(IFirstPage));
                wizTypes.Add(typeof(ISelectSourceType));
            }

            wizTypes.AddRange(sourceSpecificsContainer[sourceType].GetWizardPageTypes(isEdit));

            wizTypes.Add(typeof(IPhoneConverters));

            return wizTypes;
        }
        
        private void InitControlsForEdit(SourceConnection connection)
        {
            BaseSourceSpecific sourceSpecific = 
                sourceSpecificsContainer[connection.TryToParseSourceType()];

            IEditableControl editableControl = sourceSpecific.InitWizardPagesFromConnection(connection, this);
            
            editableControl.IsEditMode = true;
            // Copies the connection's converter settings and its SkipFaxNumbers flag onto the
            // phone converter page.
            SetPropertiesFromConvertorsPage(connection);
        }

        private void SetPropertiesFromConvertorsPage(SourceConnection connection)
        {       
            var phoneConverter = GetPhoneConverters();
            SetupConverters(connection.ReplaceConverterSetting, connection.AppendConverterSetting, phoneConverter);
            phoneConverter.SkipFaxNumbers = connection.SkipFaxNumbers;
        }

        private void InitControlsForNew()
        {
            // Default names go into every editable page in AllPages, not only active ones, so
            // switching source type later finds names already set.
            SetEditablePagesWithNewConnectionName();
            ReadAndSetConvertors();
        }

        private void SetEditablePagesWithNewConnectionName()
        {
            foreach (IBaseWizardPage page in AllPages)
            {
                IEditableControl editableControl = page as IEditableControl;
                if (null != editableControl)
                {
                    string connectionName = SettingsHelper.UserSettings.GetNewConnectionByName(editableControl.ConnectionType.ToString());
                    editableControl.ConnectionName = connectionName;
                }
            }
        }

        private void ReadAndSetConvertors()
        {
            ReplaceConverterSetting rcs = SettingsHelper.GuiSettings.ReplaceConverterSetting;
            AppendConverterSetting acs = SettingsHelper.GuiSettings.AppendConverterSetting;

            // The country converter loader is consulted only when neither converter was saved
            // before.
            if (rcs == null && acs == null)
            {
                IConverterSetting setting = countryConverterLoader.Load();
                if (setting != null)
                {
                    // The loader yields a single setting, so at most one of rcs and acs is set: an
                    // AppendConverterSetting gives rcs null and acs the loaded value.
                    rcs = setting as ReplaceConverterSetting;
                    acs = setting as AppendConverterSetting;
                }
            }

            SetupConverters(rcs, acs, GetPhoneConverters());
        }

        private static void SetupConverters(ReplaceConverterSetting replaceConverterSetting, AppendConverterSetting appendConverterSetting, 
            IPhoneConverters phoneConverter)
        {
            // A null setting leaves the page as it is; this method only switches converters on,
            // never off.
            if (replaceConverterSetting != null)
            {
                phoneConverter.IsReplaceConverterEnabled = true;
                phoneConverter.ReplaceFrom = replaceConverterSetting.LeadingNumbersToReplace;
                phoneConverter.ReplaceTo = replaceConverterSetting.ReplaceTo;
            }

            if (appendConverterSetting != null)
            {
                phoneConverter.IsAppendConverterEnabled = true;
                phoneConverter.AppendPrefix = appendConverterSetting.Prefix;
            }
        }

        public void NextStep()
        {
            // Rebuilding here keeps IFirstPage and ISelectSourceType at indices 0 and 1, so
            // currentIndex still points to the select page afterwards.
            if (activePages[currentIndex] is ISelectSourceType)
            {
                ISelectSourceType select = (ISelectSourceType)activePages[currentIndex];
                SourceType newSourceType = select.GetSourceType();
                if (activeSourceType != newSourceType)
                {
                    activeSourceType = newSourceType;
                    FillactivePages(activeSourceType);
                }
            }

            // With five active pages and currentIndex 4, 4 + 1 equals the count, so Next acts as
            // Finish; otherwise the current page is hidden before the index moves.
            if (currentIndex + 1 == activePages.Count)
            {
                Finish();
            }
            else if (currentIndex + 1 < activePages.Count)
            {
                activePages[currentIndex].Hide();
                ++currentIndex;

                UpdateAfter(true);
            }
            else
            {
                log.ErrorFormat("Current index is more than page count: {0}", activePages.Count);
            }
        }

        public void ShowPrevious()
        {
            // At index 0 nothing moves and only an error is logged; the view also hides Back on
            // the first page.
            if (currentIndex > 0)
            {
                activePages[currentIndex].Hide();
                --currentIndex;

                UpdateAfter(true);
            }
            else
            {
                log.Error("Current index is 0 for ShowPrevious function.");
            }
        }

        private void UpdateAfter(bool showControl)
        {
            // Returning on an empty list keeps the indexers below from throwing.
            if(activePages.Count == 0)
                return;

            RefreshProperties refreshProperties = new RefreshProperties();

            refreshProperties.IsFirst = (0 == currentIndex);
            // With four active pages and currentIndex 3, IsLast is true, and the view shows Finish
            // on the Next button.
            refreshProperties.IsLast = (activePages.Count == currentIndex + 1);
            refreshProperties.IsNextEnabled = activePages[currentIndex].IsNextEnabled;
            refreshProperties.IsBackEnabled = activePages[currentIndex].IsBackEnabled;
            refreshProperties.IsQuitEnabled = activePages[currentIndex].IsQuitEnabled;
            refreshProperties.Title = activePages[currentIndex].Title;
            refreshProperties.IsImageVisible = activePages[currentIndex].IsImageVisible;

            view.PageChanged(refreshProperties);

            if (showControl)
                activePages[currentIndex].Show();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Finish()
        {
            try
            {
                // SaveConnection runs first and can throw on validation or a missing page, so
                // nothing is persisted and sourceWasChanged stays unchanged.
                SaveConnection();

                SaveUsedConverters();
                SettingsHelper.SaveAndLoadUserSettings();
                SettingsHelper.SaveAndLoadGuiSettings();

                sourceWasChanged = true;
                view.Close();
            }
            catch (Exception e)
            {
                log.Error("Error in new editedConnection wizard finish", e);
                // Reloading discards in-memory user-settings changes from SaveConnection, such as
                // a new connection already added to SourceConnections and the new default name.
                // An edited connection is taken again from the reloaded list, at the same place,
                // so that the next Finish saves into the settings that are saved.
                int editedIndex = SettingsHelper.UserSettings.SourceConnections.IndexOf(editedConnection);
                SettingsHelper.ReloadUserSettings();
                if (editedIndex >= 0)
                    editedConnection = SettingsHelper.UserSettings.SourceConnections[editedIndex];
                // The view stays open after this message, so the user can correct the pages and
                // press Finish again.
                shellHelper.ShowErrorMessageBox(
                    string.Format(Constants.LogFormatProvider, 
                    "Internal error in application. {0} {1}",
                    "Please contact Zalvelor support on http://vendor.example/support.",
                    e.Message));
            }
        }

        /// <summary>
        /// Stores the page's converters in GuiSettings as defaults that ReadAndSetConvertors offers
        /// to the next new source; only the enabled flags decide, so empty strings are stored too.
        /// </summary>
        public void SaveUsedConverters()
        {
            GuiSettings guiSettings = SettingsHelper.GuiSettings;
            
            IPhoneConverters phoneConverter = GetPhoneConverters();
            if (phoneConverter.IsReplaceConverterEnabled)
            {
                guiSettings.ReplaceConverterSetting = new ReplaceConverterSetting(
                    phoneConverter.ReplaceFrom,
                    phoneConverter.ReplaceTo);
            }else
            {
                guiSettings.ReplaceConverterSetting = null;
            }

            if (phoneConverter.IsAppendConverterEnabled)
            {
                guiSettings.AppendConverterSetting = new AppendConverterSetting(phoneConverter.AppendPrefix);
            }
            else
            {
                 guiSettings.AppendConverterSetting = null;
            }
        }

        public void SaveConnection()
        {
            SourceConnection connection;
            if (isEditMode)
            {
                connection = EditedConnection;
            }
            else
            {
                connection = new SourceConnection();
                // The new connection is added to the user settings list before it is filled and
                // validated; Finish's error path relies on a reload to drop it.
                SettingsHelper.UserSettings.SourceConnections.Add(connection);
                // Setting the type first lets TryToParseSourceType below resolve the matching
                // source-specific handler.
                connection.SourceType = activeSourceType;
            }

            SourceType sourceType = connection.TryToParseSourceType();
            BaseSourceSpecific sourceSpecific = sourceSpecificsContainer[sourceType];
            sourceSpecific.FillConnectionPropertiesFromWizardPages(connection, this);

            FillSourceByPhoneConverters(connection, GetPhoneConverters());
            ValidateConnection(sourceSpecific, connection);

            // The saved connection becomes the default connection.
            SettingsHelper.UserSettings.DefaultConnectionName = connection.Name;

            log.Debug("Added editedConnection: " + connection);
        }

        private void ValidateConnection(BaseSourceSpecific sourceSpecific, SourceConnection connection)
        {
            if(sourceSpecific.IsValidSource(connection) == false)
            {
                log.ErrorFormat("SourceConnection is not valid. IsEdit=[{0}], SourceConnection=[{1}]", isEditMode, connection);
                // Throwing here leaves the error reporting to Finish's catch block.
                throw new ZalvelorApplicationException("Connection missing some obligatory fields. Please contact Zalvelor support on http://vendor.example/support.");
            }
        }

        public static void FillSourceByPhoneConverters(SourceConnection connection, IPhoneConverters phoneConverter)
        {
            // Clearing first means a disabled or blank converter removes any earlier setting from
            // the connection.
            connection.ReplaceConverterSetting = null;
            // Replace needs both strings; with ReplaceFrom set and ReplaceTo empty, the connection
            // keeps no replace setting.
            if (phoneConverter.IsReplaceConverterEnabled &&
                !string.IsNullOrEmpty(phoneConverter.ReplaceFrom) &&
                !string.IsNullOrEmpty(phoneConverter.ReplaceTo))
            {
                connection.ReplaceConverterSetting = 
                    new ReplaceConverterSetting(phoneConverter.ReplaceFrom, phoneConverter.ReplaceTo);
            }
            
            connection.AppendConverterSetting = null;
            if (phoneConverter.IsAppendConverterEnabled &&
                !string.IsNullOrEmpty(phoneConverter.AppendPrefix))
            {
                connection.AppendConverterSetting = new AppendConverterSetting(phoneConverter.AppendPrefix);
            }

            // SkipFaxNumbers is copied unconditionally, unlike the two converters.
            connection.SkipFaxNumbers = phoneConverter.SkipFaxNumbers;
        }

        private IPhoneConverters GetPhoneConverters()
        {
            return FindActivePage<IPhoneConverters>();
        }

        /// <summary>
        /// Searches active pages only. Throws ZalvelorApplicationException when none matches.
        /// </summary>
        public T FindActivePage<T>()
        {
            return (T)FindPage(activePages, typeof(T));
        }

        private static IBaseWizardPage FindPage(IEnumerable<IBaseWizardPage> list, Type typeToFind)
        {
            foreach (IBaseWizardPage page in list)
            {
                // IsAssignableFrom matches interfaces and base types, and the first match in list
                // order wins.
                if(typeToFind.IsAssignableFrom(page.GetType()))
                    return page;
            }

            throw new ZalvelorApplicationException("Wizard page was not found: " + typeToFind);
        }
	
        public void OpenWizardHelp()
        {
            // The URL comes from application settings, not from the current page.
            shellHelper.OpenUrl(settingsHelper.ApplicationSettings.WizardHelpUrl);
        }

        public bool SourceWasChanged
        {
            get{ return sourceWasChanged; }
            set{ sourceWasChanged = value; }
        }

        public ICollection<IBaseWizardPage> AllPages
        {
            get { return allPages; }
        }

        /// <summary>
        /// editedConnection must be set before view.ShowDialog, because the view's Load runs Init,
        /// which reads it; the call blocks until the view closes and then returns the flag Finish
        /// sets on success.
        /// </summary>
        public bool ShowDialog(SourceConnection connection)
        {
            editedConnection = connection;
            view.ShowDialog();
            return sourceWasChanged;
        }
    }
}
