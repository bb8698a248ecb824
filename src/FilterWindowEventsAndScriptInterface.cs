/*
 * Declares the filter window's outgoing event interface, the delegates that carry those events to
 * .NET handlers, and the script interface with its COM class. IFilterWindowEvents is a
 * dispatch-only sink, so the engine reaches its methods by DispId: 1 onSaved, 2 onFileProgress, 3
 * onTaskProgress. Each delegate has the signature of one of those methods. TPscriptInterfaceClass
 * has no method bodies; the runtime forwards each call to the COM object behind the instance.
 * Every string parameter and result crosses as a BSTR.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace TextPipeEngine {
    [ComImport, Guid("46E80E57-1A98-48C3-82ED-FA7274140C9C"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IFilterWindowEvents {
        /// <summary>
        /// A dispatch call finds its method by these DispIds, not by name or position, so they must
        /// stay equal to the engine's ids for the events to reach the right handler.
        /// </summary>
        [DispId(1)]
        void onSaved([In, MarshalAs(UnmanagedType.BStr)] string newName);
        [DispId(2)]
        void onFileProgress([In] int percent);
        [DispId(3)]
        void onTaskProgress([In] int percent);
    }
    /// <summary>
    /// Marked ComVisible(false) because they exist only on the .NET side, as the event types of
    /// IFilterWindowEvents_Event, and are never passed to COM.
    /// </summary>
    [ComVisible(false)]
    public delegate void IFilterWindowEvents_onFileProgressEventHandler([In] int percent);
    [ComVisible(false)]
    public delegate void IFilterWindowEvents_onSavedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string newName);
    [ComVisible(false)]
    public delegate void IFilterWindowEvents_onTaskProgressEventHandler([In] int percent);
    /// <summary>
    /// Gives no InterfaceType, so the runtime treats it as dual. A vtable call then picks its slot
    /// by the order of declaration, not by DispId. The methods below, declared out of DispId order,
    /// must keep that order.
    /// </summary>
    [ComImport, Guid("452D7706-0F29-49F2-A575-08DED1531003"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ITPscriptInterface {
        [DispId(7)]
        void terminateTextPipe();
        [DispId(3)]
        void logError([In, MarshalAs(UnmanagedType.BStr)] string messageText);
        [DispId(4)]
        void logInfo([In, MarshalAs(UnmanagedType.BStr)] string messageText);
        [DispId(5)]
        void terminate();
        /// <summary>
        /// The marshaler turns the returned BSTR into a managed string and frees the BSTR.
        /// </summary>
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getGlobalVar([In, MarshalAs(UnmanagedType.BStr)] string Name);
        [DispId(8)]
        void setGlobalVar([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.BStr)] string Value);
        [DispId(10)]
        void flushSubFilters();
        [DispId(11)]
        void initSubFilters();
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string subFilterEntireText([In, MarshalAs(UnmanagedType.BStr)] string inputText);
        [DispId(9)]
        void subFilterChunk([In, MarshalAs(UnmanagedType.BStr)] string inputString);
        [DispId(2)]
        void logWarning([In, MarshalAs(UnmanagedType.BStr)] string messageText);
        [DispId(13)]
        void alert([In, MarshalAs(UnmanagedType.BStr)] string message);
        [DispId(16)]
        void finishedWithFile();
    }
    /// <summary>
    /// A ComImport class: creating it with new asks COM for the class with this Guid.
    /// ClassInterfaceType.None gives it no class interface of its own, so callers reach it through
    /// the interfaces it lists.
    /// </summary>
    [Guid("DD9FA850-DB00-49B4-9D7E-DD9C7024B1FF"), ComImport, ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("TextPipeEngine.ITPscriptInterfaceEvents\0\0")]
    public class TPscriptInterfaceClass : ITPscriptInterface, TPscriptInterface, ITPscriptInterfaceEvents_Event {
        /// <summary>
        /// Each extern member is an InternalCall of code type Runtime. The runtime supplies its
        /// body as a call into the COM object, so each signature, DispId and marshaling attribute
        /// here must match its twin in ITPscriptInterface.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void terminateTextPipe();
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void logError([In, MarshalAs(UnmanagedType.BStr)] string messageText);
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void logInfo([In, MarshalAs(UnmanagedType.BStr)] string messageText);
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void terminate();
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getGlobalVar([In, MarshalAs(UnmanagedType.BStr)] string Name);
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void setGlobalVar([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.BStr)] string Value);
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void flushSubFilters();
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void initSubFilters();
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string subFilterEntireText([In, MarshalAs(UnmanagedType.BStr)] string inputText);
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void subFilterChunk([In, MarshalAs(UnmanagedType.BStr)] string inputString);
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void logWarning([In, MarshalAs(UnmanagedType.BStr)] string messageText);
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void alert([In, MarshalAs(UnmanagedType.BStr)] string message);
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void finishedWithFile();
    }
}
