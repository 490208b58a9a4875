/*
 * Raised by SkypeHelper when the last attach status says no Skype client is available. The
 * parameterless constructor supplies a user-facing message asking to check that Skype is running;
 * the others pass text through.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvelor.Skype
{
	[Serializable]
	public class SkypeAttachmentNotAvailableException : SkypeAttachmentException
	{
		public SkypeAttachmentNotAvailableException()
			: base("Skype is unavalible. Please check that Skype is up and running.")
		{
		}

		public SkypeAttachmentNotAvailableException(string message)
			: base(message)
		{
		}

		public SkypeAttachmentNotAvailableException(string message, Exception inner)
			: base(message, inner)
		{
		}

		protected SkypeAttachmentNotAvailableException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
