/*
 * Declares the logged-message event signature and the part of MessageLoggedEventArgs that wraps a
 * log4net LoggingEventData. The data is stored at construction, and Message reads its message text
 * on each access.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using log4net.Core;

namespace SampleAppendersApp.Appender
{
    [SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances")]
    public delegate void MessageLoggedEventHandler(object sender, MessageLoggedEventArgs e);
    
    public partial class MessageLoggedEventArgs : EventArgs
    {
        private readonly LoggingEventData loggingEventData;

        public MessageLoggedEventArgs(LoggingEventData loggingEventData)
        {
            this.loggingEventData = loggingEventData;
        }
        
        public string Message
        {
            get
            {
                return loggingEventData.Message;
            }
        }
    }
}
