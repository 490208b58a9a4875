using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;


namespace Zalvelor.Globals
{
	/// <summary>
	/// Represents errors that occure during execution of Zalvelor application.
	/// </summary>
	[Serializable]
	[SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
	public class ZalvelorApplicationException : Exception
	{
		/// <summary>
		/// Only the (string, bool) constructor sets this flag. Every other constructor, including
		/// the serialization one, leaves it false, so a deserialized instance reports false.
		/// </summary>
		readonly bool addContactSupportMessage;

		/// <summary>
		/// CRM application that importing the Zalvelor data should automaticaly add contact support message to GUI
		/// </summary>
		public virtual bool AddContactSupportMessage
		{
			// This is virtual so derived exceptions can report a fixed value instead of the
			// constructor flag.
			get { return addContactSupportMessage; }
		}


		/// <summary>
		/// Initializes a new instance of the ZalvelorApplicationException class.
		/// </summary>
		public ZalvelorApplicationException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the ZalvelorApplicationException class with a specified error message.
		/// </summary>
		public ZalvelorApplicationException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the ZalvelorApplicationException class with a specified error message.
		/// </summary>
		public ZalvelorApplicationException(string message, bool addContactSupportMessage)
			: base(message)
		{
			// When true, the GUI is expected to append the ContactSupport message from
			// MessageCatalog to this exception's message.
			this.addContactSupportMessage = addContactSupportMessage;
		}

		/// <summary>
		/// Initializes a new instance of the ZalvelorApplicationException class with a specified error message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		public ZalvelorApplicationException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Initializes a new instance of the ZalvelorApplicationException class with serialized data.
		/// </summary>
		protected ZalvelorApplicationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
