/*
 * Declares the managed shapes of a client interface and of four event sources used through COM
 * interop. IDRMClientV2 is an ordinary managed interface. The four events interfaces are imported
 * by GUID as dispatch-only interfaces, so their members are reached by late binding and not
 * through vtable slots. Each events interface comes with a same-named _Event interface and one
 * delegate per event method, and each delegate copies the signature of its event method.
 */
namespace lorbeTo
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Class interface of the licence client.
    /// </summary>
    public interface IDRMClientV2
    {
        bool IsServiceAvailable { get; }
        /// <summary>
        /// Both members are written as get_ methods that take a title id, which is how C# calls a
        /// COM property that has a parameter. Because the interface has no ComImport attribute,
        /// they are plain interface methods here.
        /// </summary>
        bool get_IsLicenseValid(string titleId);
        int get_LicenseType(string titleId);
    }

    [ComImport, Guid("3F46C1C7-F6C3-464C-949E-CAE858852766"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDRMClientEvents
    {
        void OnRightsChanged(string bsRights);
        void OnActivate();
        void OnDestroy();
        void OnCreate();
    }

    public interface IDRMClientEvents_Event { }
    public delegate void IDRMClientEvents_OnRightsChangedEventHandler(string bsRights);
    public delegate void IDRMClientEvents_OnActivateEventHandler();
    public delegate void IDRMClientEvents_OnDestroyEventHandler();
    public delegate void IDRMClientEvents_OnCreateEventHandler();

    /// <summary>
    /// Holds the same four events as IDRMClientEvents under its own GUID, in another order. As a
    /// dispatch-only interface it has no binary vtable layout, so this order is not a slot order.
    /// </summary>
    [ComImport, Guid("92F21F50-8ACE-4C07-B257-2CFA1E769131"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDRMClientV2Events
    {
        void OnRightsChanged(string bsRights);
        void OnDestroy();
        void OnCreate();
        void OnActivate();
    }

    public interface IDRMClientV2Events_Event { }
    public delegate void IDRMClientV2Events_OnRightsChangedEventHandler(string bsRights);
    public delegate void IDRMClientV2Events_OnDestroyEventHandler();
    public delegate void IDRMClientV2Events_OnCreateEventHandler();
    public delegate void IDRMClientV2Events_OnActivateEventHandler();

    [ComImport, Guid("67A19E28-372E-459E-B095-09D890BE35ED"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INamedStringsAXEvents
    {
        void OnLanguageChanged(string bsLanguage);
        void OnActivate();
    }

    public interface INamedStringsAXEvents_Event { }
    public delegate void INamedStringsAXEvents_OnLanguageChangedEventHandler(string bsLanguage);
    public delegate void INamedStringsAXEvents_OnActivateEventHandler();

    [ComImport, Guid("8EA416EE-7831-4A43-A2BC-87950D5D4A94"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPluginWindowEvents
    {
        void OnActivate();
    }

    public interface IPluginWindowEvents_Event { }
    public delegate void IPluginWindowEvents_OnActivateEventHandler();
}
