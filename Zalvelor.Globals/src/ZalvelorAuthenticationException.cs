using System;
using System.Runtime.Serialization;


namespace Zalvelor.Globals
{
	/// <summary>
	/// Represents user autentification erros that occure during execution of Zalvelor application.
	/// </summary>
	[Serializable]
	public class ZalvelorAuthenticationException : ZalvelorApplicationException
	{
		/// <summary>
		/// Initializes a new instance of the ZalvelorAuthenticationException class.
		/// </summary>
		public ZalvelorAuthenticationException() : base() { }

		/// <summary>
		/// Initializes a new instance of the ZalvelorAuthenticationException class with a specified error message.
		/// </summary>
		public ZalvelorAuthenticationException(string message) : base(message) { }

		/// <summary>
		/// Initializes a new instance of the ZalvelorAuthenticationException class with a specified error message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		public ZalvelorAuthenticationException(string message, Exception innerException) : base(message, innerException) { }

		/// <summary>
		/// Initializes a new instance of the ZalvelorAuthenticationException class with serialized data.
		/// </summary>
		protected ZalvelorAuthenticationException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
