/*
 * Username and password settings with the type fixed to SyncType.Syncml and no source group. It
 * adds a target contact database name and a Uri, neither of which can change after construction.
 */
using System;

namespace Zalvelor.Controller
{
    public class SyncmlSyncSettings : UserNamePasswordSettings
    {
        private readonly string targetContactDb;
        private readonly Uri url;

        public string TargetContactDb { get { return targetContactDb; } }
        public Uri Url { get { return url; } }

        public SyncmlSyncSettings(string userName, string password, string targetContactDb, Uri url)
            : base(SyncType.Syncml, userName, password)
        {
            this.targetContactDb = targetContactDb;
            this.url = url;
        }
    }
}
