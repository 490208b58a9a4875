/*
 * Fixes the sync type to SyncType.Outlook and carries a folder name that is read-only after
 * construction.
 */
namespace Zalvelor.Controller
{
    public class OutlookSyncSettings : SyncSettings
    {
        private readonly string outlookFolder;

        public OutlookSyncSettings(string outlookFolder)
            : base(SyncType.Outlook)
        {
            this.outlookFolder = outlookFolder;
        }

        public string OutlookFolder { get { return outlookFolder; } }
    }
}
