/*
 * Raised by SkypeHelper when no final attach status arrives within TimeToWaitForAttachment. Its
 * default message asks the user to allow access in Skype; the other constructors pass their own
 * text through.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvelor.Skype
{
	[Serializable]
	public class SkypeAttachmentTimeoutException : SkypeAttachmentException
	{
		public SkypeAttachmentTimeoutException()
			: base("Zalvelor hasn't got connecton approval from Skype. Please allow Zalvelor to access Skype.")
		{
		}

		public SkypeAttachmentTimeoutException(string message)
			: base(message)
		{
		}

		public SkypeAttachmentTimeoutException(string message, Exception inner)
			: base(message, inner)
		{
		}

		protected SkypeAttachmentTimeoutException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
