using System.Diagnostics.CodeAnalysis;
using loggingEvent=log4net.Core.LoggingEvent;
using log4net.Layout;
using log4net.Appender;
using log4net.Core;
using log4net.Util;

namespace SampleAppendersApp.Appender
{
    /// <summary>
    /// Appender fires event for each LogEvent. 
    /// <example>
    /// Use in conjunction with log4net.config like this:
    /// <code>
    /// <?xml version="1.0" encoding="utf-8" ?>
    /// <configuration>
    /// 	<log4net debug="false">
    /// 		<appender name="Sample" type="SampleAppendersApp.Appender.FireEventAppender" />
    /// 		<root>
    /// 			<level value="ALL" />
    /// 			<appender-ref ref="Sample" />
    /// 		</root>
    /// 	</log4net>
    /// </configuration>
    /// </code>
    /// Also don`t forget to handle MessageLoggedEvent!
    /// </example>
    /// </summary>
    public class FireEventAppender : AppenderSkeleton
    {
        /// <summary>
        /// Last created instance.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1504:ReviewMisleadingFieldNames")]
        private static FireEventAppender m_instance;

        /// <summary>
        /// Event fires when new LogEvent firing.
        /// </summary>
        public event MessageLoggedEventHandler MessageLoggedEvent;

        /// <summary>
        /// public instance.
        /// Get the last Instance wich log4net call, for example to get the log configuration  set by log4net.config
        /// </summary>
        /// <remarks>
        /// Instance property.
        /// Description of m_instanz  the last Instance wich log4net call
        /// </remarks>
        public static FireEventAppender Instance
        {
            // This is only the most recent instance constructed; any earlier instances can still
            // be attached to loggers.
            get { return m_instance; }
        }



        /// <summary>
        /// Fix flags.
        /// </summary>
        private FixFlags m_fixFlags = FixFlags.All;

        public FireEventAppender()
        {
            // Each construction overwrites the static instance, so Instance always points to the
            // newest appender.
            m_instance = this;
        }

        /// <summary>
        /// Gets or sets flags _fix.
        /// </summary>
        public virtual FixFlags Fix
        {
            get { return m_fixFlags; }
            set { m_fixFlags = value; }
        }

        /// <summary>
        /// Appends logging even to event taking to account parameters.
        /// </summary>
        /// <param name="loggingEvent">Event to append</param>
        protected override void Append(loggingEvent loggingEvent)
        {
            // Fixing the event captures volatile data such as the thread and message before
            // handlers use it, possibly on another thread.
            loggingEvent.Fix = Fix;

            // Fire event!
            if (MessageLoggedEvent != null)
            {
                // With no subscribers, events are dropped without notice.
                MessageLoggedEvent(this, new MessageLoggedEventArgs(loggingEvent));
            }
        }
    }
}
