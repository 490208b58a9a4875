namespace Zalvelor.Skype
{
	public enum AdditionStatus
	{
		Ok,                                     // contact exists and have exactly the same data or was added
		Refused,                                // Skype refuses to add contact because of incorrect format of contact name
		Error,                                  // Some error occurred during addition of a contact
		/// <summary>
		/// The contact already exists with a different display name, which is left unchanged.
		/// </summary>
		ExistButWithOtherDisplayName
	}
}
