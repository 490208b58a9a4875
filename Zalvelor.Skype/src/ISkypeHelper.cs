namespace Zalvelor.Skype
{
	/// <summary>
	/// The connection must be set up with InitSkypeConnection before any other member is called.
	/// </summary>
	public interface ISkypeHelper
	{
		void InitSkypeConnection(bool openSkypeWindow);

		int GetOrCreateSyncGroup(string groupName);

		// returns true, if the user is added; otherwise false (name already exist)
		bool AddOrUpdateUser(string userName, string userDescription);

		void CloseSkypeConnection();

		void SetDisplayName(string userNumber, string userDescription);

		void SetUserToGroup(string userNumber, int groupId);

		// returns null when user is not exist
		UserData CheckThatUserExist(string userName);
	}
}
