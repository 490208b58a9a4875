/*
 * Raised by SkypeCommandReply when a Skype reply lacks the expected tokens or has a non-numeric
 * error code. AddOrUpdateSingleUser catches it through its base type and reports the contact as an
 * error; it returns true for AddContactSupportMessage.
 */
using System;
using System.Runtime.Serialization;
using Zalvelor.Globals;

namespace Zalvelor.Skype
{
	[Serializable]
    public class SkypeReplyException : ZalvelorApplicationException
	{
		public SkypeReplyException()
		{
		}

		public SkypeReplyException(string message) : base(message)
		{
		}

		public SkypeReplyException(string message, Exception ex) : base(message, ex)
		{
		}

		public SkypeReplyException(Exception ex) : base(string.Empty, ex)
		{
		}

		protected SkypeReplyException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public override bool AddContactSupportMessage
		{
			get { return true; }
		}
	}
}
