/*
 * Categories carried by SyncmlSyncException; HttpSender raises CommunicationError and packet
 * parsing raises InvalidContent.
 */
namespace Zalvelor.SyncmlTransport
{
    public enum ExceptionType
    {
        AuthenticationError,
        InvalidDatabase,
        InvalidContent,
        CommunicationError
    }
}
