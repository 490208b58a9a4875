/*
 * MIME types for vCard 2.1 and 3.0, matching the content types Put advertises.
 */
namespace Zalvelor.SyncmlTransport.VCard
{
    public static class VCardConstants
    {
        public const string VCardMimeType2 = @"text/x-vcard";
        public const string VCardMimeType3 = @"text/vcard";
    }
}
