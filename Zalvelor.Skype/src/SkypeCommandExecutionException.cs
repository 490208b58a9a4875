/*
 * Raised when a Skype text command returns an error the caller cannot absorb, as in
 * AddOrUpdateUser for any error code other than the unknown-message-id one. It reports true for
 * AddContactSupportMessage, a property the base exception declares.
 */
using System;
using System.Runtime.Serialization;
using Zalvelor.Globals;

namespace Zalvelor.Skype
{
	[Serializable]
	public class SkypeCommandExecutionException : ZalvelorApplicationException
	{
		public SkypeCommandExecutionException()
		{
		}

		public SkypeCommandExecutionException(string message) : base(message)
		{
		}

		public SkypeCommandExecutionException(string message, Exception ex) : base(message, ex)
		{
		}

		public SkypeCommandExecutionException(Exception ex) : base(string.Empty, ex)
		{
		}

		protected SkypeCommandExecutionException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public override bool AddContactSupportMessage
		{
			get { return true; }
		}
	}
}
