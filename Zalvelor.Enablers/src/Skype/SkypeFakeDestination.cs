/*
 * Destination whose Init, Save and Close all do nothing, so contacts passed to it are discarded.
 */
using Zalvelor.Controller;
using Zalvelor.Globals;

namespace Zalvelor.Enablers.Skype
{
    class SkypeFakeDestination : ISyncDestination
    {
        public void Save(System.Collections.Generic.IList<BaseContact> destinationContacts)
        {
        }

        public void Init(SyncSettings syncSettings)
        {
            
        }

        public void Close()
        {
            
        }
    }
}
