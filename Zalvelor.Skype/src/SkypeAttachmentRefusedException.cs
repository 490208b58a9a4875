/*
 * Raised by SkypeHelper when the Skype client rejects the attach request. The parameterless
 * constructor carries a fixed user-facing message; the protected constructor serves
 * deserialization of this serializable type.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvelor.Skype
{
	[Serializable]
	public class SkypeAttachmentRefusedException : SkypeAttachmentException
	{
		public SkypeAttachmentRefusedException()
			: base("Skype refused connection attempt from Zalvelor. Find more help on http://zalvelor.example/skype-refused")
		{
		}

		public SkypeAttachmentRefusedException(string message)
			: base(message)
		{
		}

		public SkypeAttachmentRefusedException(string message, Exception inner)
			: base(message, inner)
		{
		}

		protected SkypeAttachmentRefusedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
