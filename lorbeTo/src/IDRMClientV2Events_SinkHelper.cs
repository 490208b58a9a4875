namespace lorbeTo
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;

    /// <summary>
    /// COM sees only the event interface. No class interface is generated.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class IDRMClientV2Events_SinkHelper : IDRMClientV2Events
    {
        // Public fields.
        public IDRMClientV2Events_OnRightsChangedEventHandler m_OnRightsChangedDelegate;
        /// <summary>
        /// Exactly one delegate is set per sink, chosen by the add method that created the sink.
        /// The rest stay null.
        /// </summary>
        public IDRMClientV2Events_OnDestroyEventHandler m_OnDestroyDelegate;
        public IDRMClientV2Events_OnCreateEventHandler m_OnCreateDelegate;
        public IDRMClientV2Events_OnActivateEventHandler m_OnActivateDelegate;
        /// <summary>
        /// Holds the Advise cookie for Unadvise. It stays zero until Advise returns.
        /// </summary>
        public int m_dwCookie;

        // Event wrapper methods.
        public void OnRightsChanged(string bsRights)
        {
            // The source sends every event to every sink. The null checks turn the events a sink
            // was not created for into no-ops.
            if (m_OnRightsChangedDelegate != null)
                m_OnRightsChangedDelegate(bsRights);
        }

        public void OnDestroy()
        {
            if (m_OnDestroyDelegate != null)
                m_OnDestroyDelegate();
        }

        public void OnCreate()
        {
            if (m_OnCreateDelegate != null)
                m_OnCreateDelegate();
        }

        public void OnActivate()
        {
            if (m_OnActivateDelegate != null)
                m_OnActivateDelegate();
        }

        // Constructor.
        internal IDRMClientV2Events_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnRightsChangedDelegate = null;
            m_OnDestroyDelegate = null;
            m_OnCreateDelegate = null;
            m_OnActivateDelegate = null;
        }
    }

    internal sealed partial class IDRMClientV2Events_EventProvider : IDRMClientV2Events_Event, IDisposable
    {
        // Private member.
        UCOMIConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// One entry per subscription across the four events. It is null before the first add and
        /// after the last remove.
        /// </summary>
        ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// A null value marks the disconnected state, and the next add then calls Init.
        /// </summary>
        UCOMIConnectionPoint m_ConnectionPoint;

        // Private methods.
        private void Init()
        {
            UCOMIConnectionPoint tmp_ConnectionPoint = null;
            // This is the interface id used to find this event interface's connection point on the
            // container.
            Guid tmp_uuid = new Guid("{92F21F50-8ACE-4C07-B257-2CFA1E769131}");
            // The lookup happens only on the first subscription, so an object without subscribers
            // holds no connection point.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmp_uuid, out tmp_ConnectionPoint);
            m_ConnectionPoint = tmp_ConnectionPoint;

            // Create the sink helper.
            m_aEventSinkHelpers = new ArrayList();
        }

        // Event wrapper methods.
        public void add_OnRightsChanged(IDRMClientV2Events_OnRightsChangedEventHandler Handler)
        {
            // All adds and removes lock this, so Init, the list and the connection point change as
            // one unit.
            lock(this)
            {
                // Init the event if not already done.
                if (m_ConnectionPoint == null)
                    Init();

                // Create a new sink.
                IDRMClientV2Events_SinkHelper EventSink = new IDRMClientV2Events_SinkHelper();

                // Advise the connection point.
                int Cookie = 0;
                // Each handler is advised on its own. Adding the same handler twice gives two
                // sinks with two cookies.
                m_ConnectionPoint.Advise(EventSink, out Cookie);

                // Save the cookie and the delegate.
                EventSink.m_dwCookie = Cookie;
                // Set after Advise. Any event arriving before this assignment hits a null delegate
                // and is ignored.
                EventSink.m_OnRightsChangedDelegate = Handler;
                m_aEventSinkHelpers.Add(EventSink);
            }
        }

        /// <summary>
        /// Only the first matching sink is detached. A handler that was never added changes
        /// nothing.
        /// </summary>
        public void remove_OnRightsChanged(IDRMClientV2Events_OnRightsChangedEventHandler Handler)
        {
            lock(this)
            {
                // The count is read before RemoveAt. This works only because the loop breaks right
                // after removal, before the shifted indices matter.
                int Size = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0 ; i < Size ; ++i)
                {
                    // Check if the current interface is the interface we are looking for.
                    IDRMClientV2Events_SinkHelper EvSinkHelper = (IDRMClientV2Events_SinkHelper)m_aEventSinkHelpers[i];
                    // Delegates compare equal by target and method, so an equivalent delegate
                    // instance also matches.
                    if (EvSinkHelper.m_OnRightsChangedDelegate != null && EvSinkHelper.m_OnRightsChangedDelegate.Equals(Handler))
                    {
                        // Remove the sink from the connection point.
                        m_aEventSinkHelpers.RemoveAt(i);
                        // The sink is removed from the list first. If Unadvise throws, the sink is
                        // already dropped.
                        m_ConnectionPoint.Unadvise(EvSinkHelper.m_dwCookie);

                        // If this is the last sink then release the connection point.
                        if (Size == 1)
                        {
                            // A pre-removal count of 1 means no sinks remain. The connection point
                            // is released and both fields are reset, so a later add runs Init
                            // again.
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
        /// A destroy subscription gets its own sink and cookie on the shared connection point.
        /// </summary>
        public void add_OnDestroy(IDRMClientV2Events_OnDestroyEventHandler Handler)
        {
            lock(this)
            {
                // Init the event if not already done.
                if (m_ConnectionPoint == null)
                    Init();

                // Create a new sink.
                IDRMClientV2Events_SinkHelper EventSink = new IDRMClientV2Events_SinkHelper();

                // Advise the connection point.
                int Cookie = 0;
                m_ConnectionPoint.Advise(EventSink, out Cookie);

                // Save the cookie and the delegate.
                EventSink.m_dwCookie = Cookie;
                EventSink.m_OnDestroyDelegate = Handler;
                m_aEventSinkHelpers.Add(EventSink);
            }
        }

        /// <summary>
        /// Sinks created for other events carry a null destroy delegate and are skipped.
        /// </summary>
        public void remove_OnDestroy(IDRMClientV2Events_OnDestroyEventHandler Handler)
        {
            lock(this)
            {
                int Size = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0 ; i < Size ; ++i)
                {
                    // Check if the current interface is the interface we are looking for.
                    IDRMClientV2Events_SinkHelper EvSinkHelper = (IDRMClientV2Events_SinkHelper)m_aEventSinkHelpers[i];
                    if (EvSinkHelper.m_OnDestroyDelegate != null && EvSinkHelper.m_OnDestroyDelegate.Equals(Handler))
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

        /// <summary>
        /// Create subscriptions follow the same add pattern, with one sink per call.
        /// </summary>
        public void add_OnCreate(IDRMClientV2Events_OnCreateEventHandler Handler)
        {
            lock(this)
            {
                // Init the event if not already done.
                if (m_ConnectionPoint == null)
                    Init();

                // Create a new sink.
                IDRMClientV2Events_SinkHelper EventSink = new IDRMClientV2Events_SinkHelper();

                // Advise the connection point.
                int Cookie = 0;
                m_ConnectionPoint.Advise(EventSink, out Cookie);

                // Save the cookie and the delegate.
                EventSink.m_dwCookie = Cookie;
                EventSink.m_OnCreateDelegate = Handler;
                m_aEventSinkHelpers.Add(EventSink);
            }
        }

        /// <summary>
        /// When the same create handler was added twice, each remove call takes away one of them.
        /// </summary>
        public void remove_OnCreate(IDRMClientV2Events_OnCreateEventHandler Handler)
        {
            lock(this)
            {
                int Size = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0 ; i < Size ; ++i)
                {
                    // Check if the current interface is the interface we are looking for.
                    IDRMClientV2Events_SinkHelper EvSinkHelper = (IDRMClientV2Events_SinkHelper)m_aEventSinkHelpers[i];
                    if (EvSinkHelper.m_OnCreateDelegate != null && EvSinkHelper.m_OnCreateDelegate.Equals(Handler))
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

        /// <summary>
        /// Activate subscriptions also get one dedicated sink each.
        /// </summary>
        public void add_OnActivate(IDRMClientV2Events_OnActivateEventHandler Handler)
        {
            lock(this)
            {
                // Init the event if not already done.
                if (m_ConnectionPoint == null)
                    Init();

                // Create a new sink.
                IDRMClientV2Events_SinkHelper EventSink = new IDRMClientV2Events_SinkHelper();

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
        /// Removing the last remaining sink of any event type tears down the connection point for
        /// all of them.
        /// </summary>
        public void remove_OnActivate(IDRMClientV2Events_OnActivateEventHandler Handler)
        {
            lock(this)
            {
                int Size = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0 ; i < Size ; ++i)
                {
                    // Check if the current interface is the interface we are looking for.
                    IDRMClientV2Events_SinkHelper EvSinkHelper = (IDRMClientV2Events_SinkHelper)m_aEventSinkHelpers[i];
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
        public IDRMClientV2Events_EventProvider(object ConnectionPointContainer)
        {
            // Throws InvalidCastException if the object is not a connection point container.
            m_ConnectionPointContainer = (UCOMIConnectionPointContainer)ConnectionPointContainer;
        }

        // IDisposable interface.
        public void Dispose()
        {
            // Finalize does the teardown. SuppressFinalize keeps it from running again on the
            // finalizer thread.
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
