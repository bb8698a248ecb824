/*
 * Declares the coclass interfaces that C# code names in place of the COM classes, and the .NET
 * event views of the engine's source interfaces. Through CoClass, new Application() creates an
 * ApplicationClass. Each coclass interface shares its Guid with the interface it extends. The
 * ComEventInterface attributes name the provider types that turn += and -= on an event into
 * connection-point calls.
 */
using System.Runtime.InteropServices;
namespace TextPipeEngine {
    [ComImport, Guid("8D0BB189-B663-4036-9152-A0C324510F2D"), CoClass(typeof(ApplicationClass))]
    public interface Application : IApplication {
    }
    [ComImport, Guid("2145A51F-9DDB-41CA-B9B5-1EE100CD3811"), CoClass(typeof(FilterWindowClass))]
    public interface FilterWindow : IFilterWindow, IFilterWindowEvents_Event {
    }
    [ComImport, Guid("452D7706-0F29-49F2-A575-08DED1531003"), CoClass(typeof(TPscriptInterfaceClass))]
    public interface TPscriptInterface : ITPscriptInterface, ITPscriptInterfaceEvents_Event {
    }
    [ComEventInterface(typeof(IFilterWindowEvents), typeof(IFilterWindowEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface IFilterWindowEvents_Event {
        event IFilterWindowEvents_onSavedEventHandler onSaved;
        event IFilterWindowEvents_onFileProgressEventHandler onFileProgress;
        event IFilterWindowEvents_onTaskProgressEventHandler onTaskProgress;
    }
    /// <summary>
    /// Declares no methods, so the event view below it has no events to subscribe to.
    /// </summary>
    [ComImport, Guid("25858565-0831-47A5-8638-631EBDF1EDC4"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITPscriptInterfaceEvents {
    }
    [ComEventInterface(typeof(ITPscriptInterfaceEvents), typeof(ITPscriptInterfaceEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface ITPscriptInterfaceEvents_Event {
    }
}
