/*
 * Sends one packet to a URL and returns the parsed reply; HttpSender implements it.
 */
namespace Zalvelor.SyncmlTransport
{
    public interface IHttpSender
    {
        SyncmlPacket SendPacket(SyncmlPacket syncmlPacket, System.Uri url);
    }
}
