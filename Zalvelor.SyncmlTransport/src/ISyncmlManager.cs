/*
 * Contract that takes a SyncmlSetting and returns a list of VCardContact entries.
 */
using System.Collections.Generic;
using log4net;
using Zalvelor.SyncmlTransport.VCard;

namespace Zalvelor.SyncmlTransport
{
    public interface ISyncmlManager
    {
        IList<VCardContact> DoServerRefresh( SyncmlSetting setting);
    }
}
