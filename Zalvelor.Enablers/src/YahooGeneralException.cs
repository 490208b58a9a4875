/*
 * Exception for a failed Yahoo contact import, always created from outside with the same fixed
 * message, with or without an inner cause.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Zalvelor.Globals;

namespace Zalvelor.Enablers
{
    [Serializable]
    public class YahooGeneralException : ZalvelorApplicationException
    {
        /// <summary>
        /// Passing a null inner exception gives the same result as having no cause.
        /// </summary>
        public YahooGeneralException()
            : this("Error during importing contacts from Yahoo.", null)
        {            
        }

        /// <summary>
        /// Wraps the underlying failure as InnerException, so the original error stays available
        /// for logging.
        /// </summary>
        public YahooGeneralException(Exception innerException)
            : this("Error during importing contacts from Yahoo.", innerException)
        {
            
            
            
        }

        private YahooGeneralException(string message)
            : base(message)
        {

        }

        private YahooGeneralException(string message, Exception innerException)
            : base(message, innerException)
        {

        }

        /// <summary>
        /// Lets the exception be rebuilt from serialized data, keeping the message and inner
        /// exception.
        /// </summary>
        protected YahooGeneralException(SerializationInfo info, StreamingContext context)
            : base(info, context) 
        {
        
        }
    }
}
