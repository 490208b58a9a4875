/*
 * Holds the display name that CheckThatUserExist reads from an existing Skype contact.
 */
namespace Zalvelor.Skype
{
	public class UserData
	{
		private readonly string userDescription;

		public UserData(string userDescription)
		{
			this.userDescription = userDescription;
		}

		public string UserDescription
		{
			get { return userDescription; }
		}
	}
}
