/*
 * Sync operations that each return a SyncStatus: a full job run with number converters, an
 * authentication check that fetches the source contacts, and a group listing. CancelCheck exposes
 * the cancellation hook.
 */
using System.Collections.Generic; 
using System.Diagnostics.CodeAnalysis;
using Zalvelor.Globals;

namespace Zalvelor.Controller
{
    public interface ISyncController
    {
        /// <summary>
        /// Do some job
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="converters"></param>
        /// <returns></returns>
        /// <seealso cref="SyncStatus"/>
        SyncStatus DoTheJob(SyncSettings settings, IEnumerable<INumberConverter> converters);

        CancelCheck CancelCheck { get; }

        SyncStatus CheckAuthentication(SyncSettings settings);

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        SyncStatus LoadGroups(SyncSettings settings);
    }
}
