namespace lorbeTo
{
    using System.Runtime.InteropServices;

    internal sealed partial class IDRMClientEvents_EventProvider
    {
        /// <summary>
        /// Unadvises every sink and releases the connection point.
        /// </summary>
        public void Finalize()
        {
            // Takes the same lock as the add and remove methods, so teardown cannot interleave
            // with a subscription change.
            lock (this)
            {
                // A second call, or one made before any subscription, finds null and does nothing.
                if (m_ConnectionPoint == null)
                    return;
                // The list is non-null whenever the connection point is, since Init and the last
                // remove set both together.
                foreach (IDRMClientEvents_SinkHelper sink in m_aEventSinkHelpers)
                    m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                // With both fields null again, a later add would run Init afresh.
                m_aEventSinkHelpers = null;
            }
        }
    }

    internal sealed partial class IDRMClientV2Events_EventProvider
    {
        /// <summary>
        /// Same teardown as IDRMClientEvents_EventProvider.Finalize, applied to this provider's own
        /// sinks.
        /// </summary>
        public void Finalize()
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    return;
                foreach (IDRMClientV2Events_SinkHelper sink in m_aEventSinkHelpers)
                    m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }
    }

    internal sealed partial class INamedStringsAXEvents_EventProvider
    {
        public void Finalize()
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    return;
                foreach (INamedStringsAXEvents_SinkHelper sink in m_aEventSinkHelpers)
                    m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }
    }

    internal sealed partial class IPluginWindowEvents_EventProvider
    {
        public void Finalize()
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    return;
                foreach (IPluginWindowEvents_SinkHelper sink in m_aEventSinkHelpers)
                    m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }
    }
}
