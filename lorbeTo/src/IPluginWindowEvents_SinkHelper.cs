/*
 * Connects a COM object's activation event to .NET delegates through connection points. The
 * provider wraps the object's connection-point container and finds the connection point on the
 * first add. Each added handler gets its own sink, which is advised and keeps its cookie. COM
 * calls OnActivate on a sink, and the sink forwards the call to its delegate. Removing the last
 * handler releases the connection point, so a later add starts over.
 */
namespace lorbeTo
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None)]
    public sealed class IPluginWindowEvents_SinkHelper : IPluginWindowEvents
    {
        // Public fields.
        public IPluginWindowEvents_OnActivateEventHandler m_OnActivateDelegate;
        /// <summary>
        /// Cookie returned by Advise; remove_OnActivate passes it to Unadvise to end this sink's
        /// subscription.
        /// </summary>
        public int m_dwCookie;

        // Event wrapper methods.
        public void OnActivate()
        {
            // A sink without a delegate ignores the call.
            if (m_OnActivateDelegate != null)
                m_OnActivateDelegate();
        }

        // Constructor.
        internal IPluginWindowEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnActivateDelegate = null;
        }
    }

    internal sealed partial class IPluginWindowEvents_EventProvider : IPluginWindowEvents_Event, IDisposable
    {
        // Private member.
        UCOMIConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// One sink per added handler. It is null until Init runs and again after the last handler
        /// is removed.
        /// </summary>
        ArrayList m_aEventSinkHelpers;
        UCOMIConnectionPoint m_ConnectionPoint;

        // Private methods.
        private void Init()
        {
            UCOMIConnectionPoint tmp_ConnectionPoint = null;
            Guid tmp_uuid = new Guid("{8EA416EE-7831-4A43-A2BC-87950D5D4A94}");
            // The connection point found here is shared by every sink this provider advises.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmp_uuid, out tmp_ConnectionPoint);
            m_ConnectionPoint = tmp_ConnectionPoint;

            // Create the sink helper.
            m_aEventSinkHelpers = new ArrayList();
        }

        // Event wrapper methods.
        public void add_OnActivate(IPluginWindowEvents_OnActivateEventHandler Handler)
        {
            // The lock keeps the lazy Init, the Advise and the list update together when calls
            // come from several threads.
            lock(this)
            {
                // Init the event if not already done.
                if (m_ConnectionPoint == null)
                    Init();

                // Create a new sink.
                IPluginWindowEvents_SinkHelper EventSink = new IPluginWindowEvents_SinkHelper();

                // Advise the connection point.
                int Cookie = 0;
                m_ConnectionPoint.Advise(EventSink, out Cookie);

                // Save the cookie and the delegate.
                EventSink.m_dwCookie = Cookie;
                EventSink.m_OnActivateDelegate = Handler;
                m_aEventSinkHelpers.Add(EventSink);
            }
        }

        public void remove_OnActivate(IPluginWindowEvents_OnActivateEventHandler Handler)
        {
            lock(this)
            {
                // If no handler was ever added, Size is 0 and the call does nothing.
                int Size = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0 ; i < Size ; ++i)
                {
                    // Check if the current interface is the interface we are looking for.
                    IPluginWindowEvents_SinkHelper EvSinkHelper = (IPluginWindowEvents_SinkHelper)m_aEventSinkHelpers[i];
                    // Only the first matching sink is removed, so a handler added twice needs two
                    // removes.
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
                            // Size counts sinks before RemoveAt, so 1 means the list is now empty;
                            // nulling the field lets the next add run Init again.
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        // Constructor.
        public IPluginWindowEvents_EventProvider(object ConnectionPointContainer)
        {
            m_ConnectionPointContainer = (UCOMIConnectionPointContainer)ConnectionPointContainer;
        }

        // IDisposable interface.
        public void Dispose()
        {
            Finalize();
            // Keeps the GC from running the finalizer again after Dispose.
            GC.SuppressFinalize(this);
        }
    }
}
