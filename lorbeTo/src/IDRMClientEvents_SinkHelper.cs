namespace lorbeTo
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;

    /// <summary>
    /// COM sees only the event interface. No class interface is exposed.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class IDRMClientEvents_SinkHelper : IDRMClientEvents
    {
        // Public fields.
        public IDRMClientEvents_OnRightsChangedEventHandler m_OnRightsChangedDelegate;
        /// <summary>
        /// Only one of the four delegates is set on any given sink. Which one depends on the add
        /// method that created the sink.
        /// </summary>
        public IDRMClientEvents_OnActivateEventHandler m_OnActivateDelegate;
        public IDRMClientEvents_OnDestroyEventHandler m_OnDestroyDelegate;
        public IDRMClientEvents_OnCreateEventHandler m_OnCreateDelegate;
        /// <summary>
        /// The cookie returned by Advise. Unadvise needs it, and it is zero until Advise completes.
        /// </summary>
        public int m_dwCookie;

        // Event wrapper methods.
        public void OnRightsChanged(string bsRights)
        {
            // Each sink receives all four events from the source. The null checks make a sink
            // react only to the event it was subscribed for.
            if (m_OnRightsChangedDelegate != null)
                m_OnRightsChangedDelegate(bsRights);
        }

        public void OnActivate()
        {
            if (m_OnActivateDelegate != null)
                m_OnActivateDelegate();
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

        // Constructor.
        internal IDRMClientEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnRightsChangedDelegate = null;
            m_OnActivateDelegate = null;
            m_OnDestroyDelegate = null;
            m_OnCreateDelegate = null;
        }
    }

    internal sealed partial class IDRMClientEvents_EventProvider : IDRMClientEvents_Event, IDisposable
    {
        // Private member.
        UCOMIConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// One sink per subscription across all four events. It is null before the first add and
        /// after the last remove.
        /// </summary>
        ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// A null value means "not connected", which triggers Init on the next add.
        /// </summary>
        UCOMIConnectionPoint m_ConnectionPoint;

        // Private methods.
        private void Init()
        {
            UCOMIConnectionPoint tmp_ConnectionPoint = null;
            // This is the interface id of the event interface whose connection point is requested
            // from the container.
            Guid tmp_uuid = new Guid("{3F46C1C7-F6C3-464C-949E-CAE858852766}");
            // The lookup is deferred until the first subscription, so an object with no
            // subscribers holds no connection point.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmp_uuid, out tmp_ConnectionPoint);
            m_ConnectionPoint = tmp_ConnectionPoint;

            // Create the sink helper.
            m_aEventSinkHelpers = new ArrayList();
        }

        // Event wrapper methods.
        public void add_OnRightsChanged(IDRMClientEvents_OnRightsChangedEventHandler Handler)
        {
            // Locking this serialises all adds and removes, so the list, Init and the connection
            // point stay consistent.
            lock(this)
            {
                // Init the event if not already done.
                if (m_ConnectionPoint == null)
                    Init();

                // Create a new sink.
                IDRMClientEvents_SinkHelper EventSink = new IDRMClientEvents_SinkHelper();

                // Advise the connection point.
                int Cookie = 0;
                // Each handler is advised separately. Adding the same handler twice yields two
                // sinks and two cookies, and each needs its own remove.
                m_ConnectionPoint.Advise(EventSink, out Cookie);

                // Save the cookie and the delegate.
                EventSink.m_dwCookie = Cookie;
                // Assigned after Advise. An event that fires before this line finds a null
                // delegate and is dropped.
                EventSink.m_OnRightsChangedDelegate = Handler;
                m_aEventSinkHelpers.Add(EventSink);
            }
        }

        /// <summary>
        /// Detaches only the first sink whose rights delegate equals Handler. A handler that is not
        /// found is ignored.
        /// </summary>
        public void remove_OnRightsChanged(IDRMClientEvents_OnRightsChangedEventHandler Handler)
        {
            lock(this)
            {
                // The count is captured before RemoveAt. The break right after removal keeps the
                // shifted list from being indexed.
                int Size = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0 ; i < Size ; ++i)
                {
                    // Check if the current interface is the interface we are looking for.
                    IDRMClientEvents_SinkHelper EvSinkHelper = (IDRMClientEvents_SinkHelper)m_aEventSinkHelpers[i];
                    // Delegate equality is by target and method, so an equivalent new delegate
                    // still matches.
                    if (EvSinkHelper.m_OnRightsChangedDelegate != null && EvSinkHelper.m_OnRightsChangedDelegate.Equals(Handler))
                    {
                        // Remove the sink from the connection point.
                        m_aEventSinkHelpers.RemoveAt(i);
                        // The sink leaves the list before Unadvise. If Unadvise throws, the list
                        // no longer holds the sink.
                        m_ConnectionPoint.Unadvise(EvSinkHelper.m_dwCookie);

                        // If this is the last sink then release the connection point.
                        if (Size == 1)
                        {
                            // A pre-removal count of 1 means the list has just been emptied.
                            // Releasing the connection point and nulling both fields resets the
                            // object, so the next add runs Init.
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
        /// Same add pattern. The activate sink shares the single connection point with the other
        /// event sinks.
        /// </summary>
        public void add_OnActivate(IDRMClientEvents_OnActivateEventHandler Handler)
        {
            lock(this)
            {
                // Init the event if not already done.
                if (m_ConnectionPoint == null)
                    Init();

                // Create a new sink.
                IDRMClientEvents_SinkHelper EventSink = new IDRMClientEvents_SinkHelper();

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
        /// Sinks made for other events hold a null activate delegate and are skipped.
        /// </summary>
        public void remove_OnActivate(IDRMClientEvents_OnActivateEventHandler Handler)
        {
            lock(this)
            {
                int Size = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0 ; i < Size ; ++i)
                {
                    // Check if the current interface is the interface we are looking for.
                    IDRMClientEvents_SinkHelper EvSinkHelper = (IDRMClientEvents_SinkHelper)m_aEventSinkHelpers[i];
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

        /// <summary>
        /// A destroy subscription gets its own sink and cookie, just like the other events.
        /// </summary>
        public void add_OnDestroy(IDRMClientEvents_OnDestroyEventHandler Handler)
        {
            lock(this)
            {
                // Init the event if not already done.
                if (m_ConnectionPoint == null)
                    Init();

                // Create a new sink.
                IDRMClientEvents_SinkHelper EventSink = new IDRMClientEvents_SinkHelper();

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
        /// Removing the last sink of any kind releases the connection point for all events
        /// together.
        /// </summary>
        public void remove_OnDestroy(IDRMClientEvents_OnDestroyEventHandler Handler)
        {
            lock(this)
            {
                int Size = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0 ; i < Size ; ++i)
                {
                    // Check if the current interface is the interface we are looking for.
                    IDRMClientEvents_SinkHelper EvSinkHelper = (IDRMClientEvents_SinkHelper)m_aEventSinkHelpers[i];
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
        /// A create subscription likewise gets a dedicated sink and cookie.
        /// </summary>
        public void add_OnCreate(IDRMClientEvents_OnCreateEventHandler Handler)
        {
            lock(this)
            {
                // Init the event if not already done.
                if (m_ConnectionPoint == null)
                    Init();

                // Create a new sink.
                IDRMClientEvents_SinkHelper EventSink = new IDRMClientEvents_SinkHelper();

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
        /// Duplicate create handlers are removed one per call, in the order they were added.
        /// </summary>
        public void remove_OnCreate(IDRMClientEvents_OnCreateEventHandler Handler)
        {
            lock(this)
            {
                int Size = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0 ; i < Size ; ++i)
                {
                    // Check if the current interface is the interface we are looking for.
                    IDRMClientEvents_SinkHelper EvSinkHelper = (IDRMClientEvents_SinkHelper)m_aEventSinkHelpers[i];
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

        // Constructor.
        public IDRMClientEvents_EventProvider(object ConnectionPointContainer)
        {
            // Throws InvalidCastException when the argument is not a connection point container.
            m_ConnectionPointContainer = (UCOMIConnectionPointContainer)ConnectionPointContainer;
        }

        // IDisposable interface.
        public void Dispose()
        {
            // Finalize performs the teardown. Suppressing finalization stops the finalizer thread
            // from repeating it.
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
