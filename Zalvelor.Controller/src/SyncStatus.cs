/*
 * An immutable outcome of a controller call: result type, count, error message and whether to show
 * the log, plus a settable contact list. The count constructor always means Success with no
 * message, and the error constructors leave Count at 0.
 */
using System.Collections.Generic; 
using System.Diagnostics.CodeAnalysis;

namespace Zalvelor.Controller
{
    public class SyncStatus
    {
        private readonly SyncReturnType resultStatus;
        private readonly int count;
        private readonly string errorMessage;
        private readonly bool showLog;

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public System.Collections.Generic.IList<BaseContact> SourceContacts { get; set; }

        public SyncStatus(int count)
        {
            resultStatus = SyncReturnType.Success;
            this.count = count;
        }

        /// <summary>
        /// Chains with ShowLog false, the value that cancel and authentication results use.
        /// </summary>
        public SyncStatus(SyncReturnType syncReturnType, string errorMessage)
            : this(syncReturnType, errorMessage, false) // Default value for the 3d parameter
        {
        }

        public SyncStatus(SyncReturnType syncReturnType, string errorMessage, bool showLog)
        {
            resultStatus = syncReturnType;
            this.errorMessage = errorMessage;
            this.showLog = showLog;
        }

        public SyncReturnType ResultStatus { get { return resultStatus; } }
        public string ErrorMessage { get { return errorMessage; } }
        public bool ShowLog { get { return showLog; } }
        public int Count { get { return count; } }
    }
}
