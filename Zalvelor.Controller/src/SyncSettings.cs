/*
 * Base class for per-source settings. It fixes the sync type at construction, holds options shared
 * by every source, and offers a checked downcast to the concrete settings type.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Zalvelor.Globals;

namespace Zalvelor.Controller
{
    public abstract class SyncSettings
    {
        protected SyncSettings(SyncType syncType)
        {
            SyncType = syncType;
        }

        public SyncType SyncType { get; private set; }
        public string SkypeGroup { get; set; }
        public bool SkipFaxNumber { get; set; }
        public bool IsTrialLicense { get; set; }
        public bool IsFirstStart { get; set; }
        public string SynchronizationId { get; set; }
        public bool MakeImportOnly { get; set; }

        public SynchronizationContext SyncContext { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public T ConvertToSpecificSettingType<T>() where T : SyncSettings
        {
            // Succeeds for T or any base of the actual type. For example, SyncmlSyncSettings
            // converts to UserNamePasswordSettings, while OutlookSyncSettings does not and throws
            // a ZalvelorApplicationException.
            var result = this as T;
            if (result == null)
            {
                var msg = string.Format(Constants.LogFormatProvider,
                    "Unexpected settings type: {0}. Expect {1}", GetType(), typeof (T));
                throw new ZalvelorApplicationException(msg, true);
            }
            return result;
        }
    }
}
