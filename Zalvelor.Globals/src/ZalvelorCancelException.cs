using System;
using System.Runtime.Serialization;


namespace Zalvelor.Globals
{
	/// <summary>
	/// Represents cancelation errors that occure during execution of Zalvelor application.
	/// </summary>
	[Serializable]
	public class ZalvelorCancelException : ZalvelorApplicationException
	{
		/// <summary>
		/// Initializes a new instance of the ZalvelorCancelException class.
		/// </summary>
		public ZalvelorCancelException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the ZalvelorCancelException class with a specified error message.
		/// </summary>
		public ZalvelorCancelException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the ZalvelorCancelException class with a specified error message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		public ZalvelorCancelException(string message, Exception ex)
			: base(message, ex)
		{
		}

		/// <summary>
		/// Initializes a new instance of the ZalvelorCancelException class with serialized data.
		/// </summary>
		protected ZalvelorCancelException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// Creates and returns a string representation of the current ZalvelorCancelException.
		/// </summary>
		/// <returns>A string representation of the current ZalvelorCancelException.</returns>
		public override string ToString()
		{
			// This returns fixed text, without the message, stack trace or inner exception, so a
			// log that writes ToString() records only this line for a cancellation.
			return "Exception canceled by user.";
		}
	}
}
