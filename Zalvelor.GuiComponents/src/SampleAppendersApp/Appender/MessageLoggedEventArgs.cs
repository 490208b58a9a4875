/*
 * Carries the log4net LoggingEvent that FireEventAppender passes to each MessageLoggedEvent
 * handler, exposed read-only.
 */
using System;
using log4net.Core;

namespace SampleAppendersApp.Appender
{
    public partial class MessageLoggedEventArgs : EventArgs
    {
        private readonly LoggingEvent m_loggingEvent;

        public MessageLoggedEventArgs(LoggingEvent loggingEvent)
        {
            m_loggingEvent = loggingEvent;
        }

        public LoggingEvent LoggingEvent
        {
            get { return m_loggingEvent; }
        }
    }

}
