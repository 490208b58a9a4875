/*
 * Exception for SyncML failures that carries an ExceptionType category next to the message and
 * inner exception. It keeps that category across serialization.
 */
using System;
using System.Runtime.Serialization;
using Zalvelor.Globals;

namespace Zalvelor.SyncmlTransport
{
    [Serializable]
    public class SyncmlSyncException : ZalvelorApplicationException
    {
        /// <summary>
        /// Constructors without a type leave this at its zero value, AuthenticationError.
        /// </summary>
        private readonly ExceptionType exceptionType;

        public SyncmlSyncException()
        {
        }

        public SyncmlSyncException(string message) : base(message)
        {
        }

        public SyncmlSyncException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public SyncmlSyncException(ExceptionType exceptionType)
        {
            this.exceptionType = exceptionType;
        }

        public SyncmlSyncException(ExceptionType exceptionType, string message) : base(message)
        {
            this.exceptionType = exceptionType;
        }

        public SyncmlSyncException(ExceptionType exceptionType, string message, Exception ex) : base(message, ex)
        {
            this.exceptionType = exceptionType;
        }

        /// <summary>
        /// This constructor gives an empty message, so only the inner exception carries details.
        /// </summary>
        public SyncmlSyncException(ExceptionType exceptionType, Exception ex)
            : base(string.Empty, ex)
        {
            this.exceptionType = exceptionType;
        }

        #region Serializable

        /// <summary>
        /// Restores the category under the same key that GetObjectData stores; the two key names
        /// must stay equal.
        /// </summary>
        protected SyncmlSyncException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
            exceptionType = (ExceptionType) info.GetValue("exceptionType", typeof (ExceptionType));
        }

        public ExceptionType ExceptionType
        {
            get { return exceptionType; }
        }

        public override void GetObjectData(
            SerializationInfo info,
            StreamingContext context)
        {
            base.GetObjectData(info, context);

            // Stored with its enum type so that the protected constructor can rebuild it.
            info.AddValue("exceptionType", exceptionType, exceptionType.GetType());
        }

        #endregion
    }
}
