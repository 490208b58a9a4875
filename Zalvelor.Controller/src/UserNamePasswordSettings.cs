/*
 * Credential-based settings for any sync type: user name, password and optional source group, all
 * read-only after construction. The three-argument constructor chains to the four-argument one
 * with a null source group, so SourceGroup is null unless it is given.
 */
namespace Zalvelor.Controller
{
    public class UserNamePasswordSettings : SyncSettings
    {
        private readonly string userName;
        private readonly string password;
        private readonly string sourceGroup;

        public UserNamePasswordSettings(SyncType syncType, string userName, string password)
            : this(syncType, userName, password, null)
        {
        }

        public UserNamePasswordSettings(SyncType syncType, string userName, string password, string sourceGroup)
            : base(syncType)
        {
            this.userName = userName;
            this.password = password;
            this.sourceGroup = sourceGroup;
        }

        public string UserName { get { return userName; } }
        public string Password { get { return password; } }
        public string SourceGroup { get { return sourceGroup; } }
    }
}
