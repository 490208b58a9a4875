/*
 * Exception for a failed connection to Yahoo, carrying a fixed message that asks the user to retry
 * later.
 */
using System;
using System.Runtime.Serialization;
using Zalvelor.Globals;

namespace Zalvelor.Enablers
{
    [Serializable]
    public class YahooCommunicationException : ZalvelorApplicationException
    {
        public YahooCommunicationException() : base("Error during connecting Yahoo, please retry later.")
        {
            
        }

        /// <summary>
        /// The message constructors are private, so public creation goes through the parameterless
        /// one and its fixed message.
        /// </summary>
        private YahooCommunicationException(string message)
            : base(message)
        {

        }

        private YahooCommunicationException(string message, Exception innerException)
            : base(message, innerException)
        {

        }

        /// <summary>
        /// Lets the exception be rebuilt from serialized data, as needed when it crosses app domain
        /// boundaries.
        /// </summary>
        protected YahooCommunicationException(SerializationInfo info, StreamingContext context)
            : base(info, context) 
        {
        
        }
    }
}
