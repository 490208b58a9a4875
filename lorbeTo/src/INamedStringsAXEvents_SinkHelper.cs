namespace lorbeTo
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;

    /// <summary>
    /// COM callers see only the event interface this class implements, since no class interface is
    /// generated for it.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class INamedStringsAXEvents_SinkHelper : INamedStringsAXEvents
    {
        // Public fields.
        public INamedStringsAXEvents_OnLanguageChangedEventHandler m_OnLanguageChangedDelegate;
        /// <summary>
        /// Each sink carries exactly one non-null delegate, the one for the event it was created
        /// for, so the other event methods on the same sink do nothing.
        /// </summary>
        public INamedStringsAXEvents_OnActivateEventHandler m_OnActivateDelegate;
        /// <summary>
        /// Holds the Advise cookie that Unadvise needs later. It stays zero until Advise has
        /// returned.
        /// </summary>
        public int m_dwCookie;

        // Event wrapper methods.
        public void OnLanguageChanged(string bsLanguage)
        {
            // A sink that was made for OnActivate still receives OnLanguageChanged calls from the
            // source, so the null check turns those into no-ops.
            if (m_OnLanguageChangedDelegate != null)
                m_OnLanguageChangedDelegate(bsLanguage);
        }

        public void OnActivate()
        {
            // Likewise, a sink made for OnLanguageChanged ignores activate calls.
            if (m_OnActivateDelegate != null)
                m_OnActivateDelegate();
        }

        // Constructor.
        internal INamedStringsAXEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnLanguageChangedDelegate = null;
            m_OnActivateDelegate = null;
        }
    }

    internal sealed partial class INamedStringsAXEvents_EventProvider : INamedStringsAXEvents_Event, IDisposable
    {
        // Private member.
        UCOMIConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one sink per subscription. It is null before the first add and again after the
        /// last remove.
        /// </summary>
        ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// A null value here means "not connected". Add uses it to decide whether Init must run.
        /// </summary>
        UCOMIConnectionPoint m_ConnectionPoint;

        // Private methods.
        private void Init()
        {
            UCOMIConnectionPoint tmp_ConnectionPoint = null;
            // This is the interface id of the event interface whose connection point is looked up
            // on the container.
            Guid tmp_uuid = new Guid("{67A19E28-372E-459E-B095-09D890BE35ED}");
            // The connection point is looked up lazily, so an object with no subscribers never
            // holds one.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmp_uuid, out tmp_ConnectionPoint);
            m_ConnectionPoint = tmp_ConnectionPoint;

            // Create the sink helper.
            m_aEventSinkHelpers = new ArrayList();
        }

        // Event wrapper methods.
        public void add_OnLanguageChanged(INamedStringsAXEvents_OnLanguageChangedEventHandler Handler)
        {
            // Serialises adds and removes on this provider, so Init, the list and the connection
            // point change together.
            lock(this)
            {
                // Init the event if not already done.
                if (m_ConnectionPoint == null)
                    Init();

                // Create a new sink.
                INamedStringsAXEvents_SinkHelper EventSink = new INamedStringsAXEvents_SinkHelper();

                // Advise the connection point.
                int Cookie = 0;
                // Every handler gets its own Advise, and so its own cookie. Adding the same
                // handler twice creates two independent subscriptions.
                m_ConnectionPoint.Advise(EventSink, out Cookie);

                // Save the cookie and the delegate.
                EventSink.m_dwCookie = Cookie;
                // The delegate is set only after Advise returns. An event delivered in between
                // reaches a sink whose delegate is still null and is ignored.
                EventSink.m_OnLanguageChangedDelegate = Handler;
                m_aEventSinkHelpers.Add(EventSink);
            }
        }

        /// <summary>
        /// Removes only the first sink whose delegate equals Handler. If the same handler was added
        /// twice, the second remove detaches the second sink. A handler that matches nothing leaves
        /// the state unchanged.
        /// </summary>
        public void remove_OnLanguageChanged(INamedStringsAXEvents_OnLanguageChangedEventHandler Handler)
        {
            lock(this)
            {
                // The count is taken before removal. This is safe only because the loop breaks
                // right after RemoveAt, so the shifted indices are never read.
                int Size = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0 ; i < Size ; ++i)
                {
                    // Check if the current interface is the interface we are looking for.
                    INamedStringsAXEvents_SinkHelper EvSinkHelper = (INamedStringsAXEvents_SinkHelper)m_aEventSinkHelpers[i];
                    // Equals compares the target and the method, so a new delegate built from the
                    // same method and object still matches.
                    if (EvSinkHelper.m_OnLanguageChangedDelegate != null && EvSinkHelper.m_OnLanguageChangedDelegate.Equals(Handler))
                    {
                        // Remove the sink from the connection point.
                        m_aEventSinkHelpers.RemoveAt(i);
                        // The sink is taken out of the list before Unadvise runs. If Unadvise
                        // throws, the sink is already gone from the list.
                        m_ConnectionPoint.Unadvise(EvSinkHelper.m_dwCookie);

                        // If this is the last sink then release the connection point.
                        if (Size == 1)
                        {
                            // A count of 1 taken before removal means the list is now empty.
                            // Releasing the connection point and clearing both fields makes the
                            // next add run Init again.
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as add_OnLanguageChanged. The new sink shares the connection point but gets
        /// its own cookie.
        /// </summary>
        public void add_OnActivate(INamedStringsAXEvents_OnActivateEventHandler Handler)
        {
            lock(this)
            {
                // Init the event if not already done.
                if (m_ConnectionPoint == null)
                    Init();

                // Create a new sink.
                INamedStringsAXEvents_SinkHelper EventSink = new INamedStringsAXEvents_SinkHelper();

                // Advise the connection point.
                int Cookie = 0;
                m_ConnectionPoint.Advise(EventSink, out Cookie);

                // Save the cookie and the delegate.
                EventSink.m_dwCookie = Cookie;
                EventSink.m_OnActivateDelegate = Handler;
                m_aEventSinkHelpers.Add(EventSink);
            }
        }

        /// <summary>
        /// Only sinks created by add_OnActivate have a non-null activate delegate, so language
        /// sinks are never matched here.
        /// </summary>
        public void remove_OnActivate(INamedStringsAXEvents_OnActivateEventHandler Handler)
        {
            lock(this)
            {
                int Size = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0 ; i < Size ; ++i)
                {
                    // Check if the current interface is the interface we are looking for.
                    INamedStringsAXEvents_SinkHelper EvSinkHelper = (INamedStringsAXEvents_SinkHelper)m_aEventSinkHelpers[i];
                    if (EvSinkHelper.m_OnActivateDelegate != null && EvSinkHelper.m_OnActivateDelegate.Equals(Handler))
                    {
                        // Remove the sink from the connection point.
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(EvSinkHelper.m_dwCookie);

                        // If this is the last sink then release the connection point.
                        if (Size == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        // Constructor.
        public INamedStringsAXEvents_EventProvider(object ConnectionPointContainer)
        {
            // The cast throws InvalidCastException if the object does not expose a connection
            // point container.
            m_ConnectionPointContainer = (UCOMIConnectionPointContainer)ConnectionPointContainer;
        }

        // IDisposable interface.
        public void Dispose()
        {
            // Finalize does the cleanup here. SuppressFinalize then keeps the finalizer thread
            // from running it a second time.
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
