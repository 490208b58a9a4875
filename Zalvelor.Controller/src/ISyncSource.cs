/*
 * Reads contacts and group names; SyncController treats a null result from either as an error.
 */
using System.Collections.Generic;

namespace Zalvelor.Controller
{
    public interface ISyncSource
    {
        IList<BaseContact> GetSyncElements(SyncSettings syncSetting);
        IList<string> FetchGroups(SyncSettings syncSetting);
    }
}
