/*
 * Shared names: the metinf namespace for meta elements, the root namespace WriteXml declares, the
 * Final body element, and integer sync type codes.
 */
namespace Zalvelor.SyncmlTransport
{
    public static class SyncmlConstants
    {
        public const string SyncNamespace = "syncml:metinf";
        public const string SyncMainNamespace = "SYNCML:SYNCML1.1";
        public const string Final = "Final";

        public const int SyncTypeSlowSync = 201;
        public const int SyncTypeOneWayFromServer = 204;
        public const int SyncTypeRefreshFromServer = 205;
    }
}
