/*
 * Main window view driven by IMainFormController. It toggles the import-in-progress state, appends
 * progress records to the log, shows or hides the license, purchase and tray elements, and exposes
 * the source combo box through its item list, selected index and a string search. Edit, delete and
 * import enablement are write-only, so the controller can set them but cannot read them back.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

namespace Zalvelor.GuiComponents.GuiForms
{
    public interface IViewMainForm : IViewBasedGeneric<IMainFormController>
    {
        void ImportInProgress(bool isInProgress);
        void AddLogRecord(SyncReportProgress syncReportProgress);
        bool MenuItemLicenseKeyVisible { get; set; }
        bool PurchasedLinkVisible { get; set; }
        [SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
        bool LinkEditEnabled { set; }
        [SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
        bool LinkDeleteEnabled { set; }
        [SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
        bool ButtonImportEnabled { set; }
        IList SourceCollection { get; }
        int ComboSourcesSelectedIndex { get; set; }
        int SourceComboBoxFindString(string parameter);
        string ScheduledLinkText { get; set; }
        bool NotifyIconVisible { get; set; }
        string TrayBarMenuOpenItemText { get; set; }
        void ShowContextStripMenu();
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        Rectangle GetScreenWorkingArea();
        bool MakeImportOnly { get; set; }
    }
}
