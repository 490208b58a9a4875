/*
 * Raised by SkypeHelper for an unknown attach status, and also for the pending-authorization and
 * available statuses when either is the last status seen after the wait ends. The default message
 * points the user to support.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvelor.Skype
{
	[Serializable]
	public class SkypeAttachmentUnknownException : SkypeAttachmentException
	{
		public SkypeAttachmentUnknownException()
			: base("Unknown error during Skype connection initialization. Please contact Zalvelor support on http://zalvelor.example/support.")
		{
		}

		public SkypeAttachmentUnknownException(string message)
			: base(message)
		{
		}

		public SkypeAttachmentUnknownException(string message, Exception inner)
			: base(message, inner)
		{
		}

		protected SkypeAttachmentUnknownException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
