/*
 * Token-based settings holding the access and refresh tokens, token type, expiry time and source
 * group, all settable after construction. The sync type is fixed by the constructor.
 */
using System;

namespace Zalvelor.Controller
{
    public class OAuth2Settings : SyncSettings
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public string SourceGroup { get; set; }
        public DateTime AccessTokenExpiresIn { get; set; }
        public string TokenType { get; set; }

        public OAuth2Settings(SyncType syncType) : base(syncType) { }
        public OAuth2Settings(SyncType syncType, string userName) : base(syncType) { }
    }
}
