/*
 * Selects the VerDTD and VerProto text that SyncmlHeader writes; 1.1 is the default.
 */
namespace Zalvelor.SyncmlTransport
{
    public enum SyncmlVersion
    {
        Version_1_0,
        Version_1_1
    }
}
