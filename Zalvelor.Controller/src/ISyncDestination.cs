/*
 * Called in the order Init, Save, Close; SyncController calls Close even when Save fails.
 */
using System.Collections.Generic;

namespace Zalvelor.Controller
{
    public interface ISyncDestination
    {
        void Init(SyncSettings syncSettings);
        void Save(IList<BaseContact> destinationContacts);
        void Close();
    }
}
