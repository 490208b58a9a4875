namespace Zalvelor.Skype
{
	public static class SkypeErrorCodes
	{
		/// <summary>
		/// This is the same code that AddOrUpdateUser treats as a refused name or number.
		/// </summary>
		public const int UnknownMessageId = 31;                         // as example "Error: User: 0x80040006: Unknown Message ID: 31"
		public const int InvalidHandle = 8;								// as example "Error: User: 0x80040006: Skype Error: Invalid Handle"
	}
}
