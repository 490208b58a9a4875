/*
 * Common base for the errors SkypeHelper raises when attaching to the Skype client fails; catching
 * it covers timeout, refusal, unavailability and unknown outcomes alike.
 */
using System;
using System.Runtime.Serialization;
using Zalvelor.Globals;

namespace Zalvelor.Skype
{
	[Serializable]
	public class SkypeAttachmentException : ZalvelorApplicationException
	{
		public SkypeAttachmentException()
		{
		}

		public SkypeAttachmentException(string message)
			: base(message)
		{
		}

		public SkypeAttachmentException(string message, Exception inner)
			: base(message, inner)
		{
		}

		protected SkypeAttachmentException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
