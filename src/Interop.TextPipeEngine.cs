/*
 * Exposes the engine's COM application object to .NET and turns its filter-window callbacks into
 * .NET delegate subscriptions. ApplicationClass has no managed bodies: the runtime forwards each
 * of its calls to the engine's COM object. For events, each subscribe call on
 * IFilterWindowEvents_EventProvider creates a new IFilterWindowEvents_SinkHelper, registers it
 * with the engine's connection point through Advise, and keeps it in a list together with its
 * cookie. The engine then calls the helper, which forwards the call to the one delegate it holds.
 * The connection point is looked up on the first subscription and released when the last sink is
 * removed, and a lock on the provider guards this shared state.
 */
namespace TextPipeEngine
{
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Security;
    
    
    /// <summary>
    /// Receives the engine's callbacks for a single subscription. Each helper is advised for all
    /// three callbacks, but only one of its three delegate fields is ever set. Callbacks for the
    /// other two find null and return without doing anything.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class IFilterWindowEvents_SinkHelper : IFilterWindowEvents {
        
        public IFilterWindowEvents_onSavedEventHandler m_onSavedDelegate;
        
        public IFilterWindowEvents_onFileProgressEventHandler m_onFileProgressDelegate;
        
        public IFilterWindowEvents_onTaskProgressEventHandler m_onTaskProgressDelegate;
        
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise for this helper. The provider passes it to
        /// Unadvise to detach exactly this sink. It stays 0 until Advise has succeeded.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Passes the engine's string argument unchanged to the saved handler. A helper created for
        /// one of the progress events has no saved handler and ignores the call.
        /// </summary>
        public void onSaved(string newName) {
            if (m_onSavedDelegate != null) {
                m_onSavedDelegate(newName);
                return;
            }
            return;
        }
        
        /// <summary>
        /// Passes the engine's integer unchanged to the file-progress handler, if this helper was
        /// created for that event.
        /// </summary>
        public void onFileProgress(int percent) {
            if (m_onFileProgressDelegate != null) {
                m_onFileProgressDelegate(percent);
                return;
            }
            return;
        }
        
        public void onTaskProgress(int percent) {
            if (m_onTaskProgressDelegate != null) {
                m_onTaskProgressDelegate(percent);
                return;
            }
            return;
        }
        
        /// <summary>
        /// Internal, so only code in this assembly can create helpers. Every field starts empty,
        /// and the add methods fill in the cookie and one delegate after Advise.
        /// </summary>
        internal IFilterWindowEvents_SinkHelper() {
            m_dwCookie = 0;
            m_onSavedDelegate = null;
            m_onFileProgressDelegate = null;
            m_onTaskProgressDelegate = null;
        }
    }
    
    /// <summary>
    /// Implements add and remove for the three filter-window events on top of one shared connection
    /// point. All three event kinds share one list and one connection point.
    /// </summary>
    internal sealed class IFilterWindowEvents_EventProvider : IFilterWindowEvents_Event, IDisposable {
        
        /// <summary>
        /// Set once in the constructor and read only by Init, so it must stay usable for the
        /// provider's whole life.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Holds every live helper in subscription order. It is null before the first add and again
        /// after the last remove.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null until the first add and again after the last helper is removed. The add methods
        /// test it to decide whether Init must run.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Asks the container for the connection point of the event interface with this GUID, then
        /// starts a new, empty helper list.
        /// </summary>
        private void Init() {
            IConnectionPoint pCP = null;
            Guid g;
            g = new Guid("46E80E57-1A98-48C3-82ED-FA7274140C9C");
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
            this.m_ConnectionPoint = pCP;
            m_aEventSinkHelpers = new ArrayList();
        }
        
        /// <summary>
        /// Each call gets its own helper and its own Advise. Adding the same handler twice
        /// therefore registers two sinks, and the engine calls it twice per notice. If Advise
        /// throws, the helper is never stored and the list is unchanged.
        /// </summary>
        public void add_onSaved(IFilterWindowEvents_onSavedEventHandler handler) {
            int cookie;
            IFilterWindowEvents_SinkHelper helper;
            // Keeps Init, Advise and the list update together, so concurrent add and remove calls
            // on the same provider cannot interleave.
            lock (this)
            {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                helper = new IFilterWindowEvents_SinkHelper();
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_onSavedDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }
        
        /// <summary>
        /// Scans from the front and detaches only the first helper whose saved handler equals the
        /// given one, so a handler added twice needs two removals. Delegate equality compares
        /// target and method. A handler that was never added, or a call made before any add,
        /// changes nothing.
        /// </summary>
        public void remove_onSaved(IFilterWindowEvents_onSavedEventHandler handler) {
            int index;
            IFilterWindowEvents_SinkHelper helper;
            lock (this)
            {
                if ((m_aEventSinkHelpers != null)) {
                    index = 0;
                    while ((index < m_aEventSinkHelpers.Count)) {
                        helper = ((IFilterWindowEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                        // The null test skips helpers created for the progress events, whose saved
                        // field is empty.
                        if (((helper.m_onSavedDelegate != null) 
                                    && (helper.m_onSavedDelegate.Equals(handler) == true))) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // The connection stays open while other helpers remain. Once the list
                            // is empty, the COM reference is released and both fields become null,
                            // so the next add runs Init again. Example: add A, add B, remove A
                            // leaves one helper and keeps the connection; removing B then releases
                            // it.
                            if ((m_aEventSinkHelpers.Count > 0)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        // The index advances only when there is no match, because every match
                        // breaks out of the loop.
                        index = (index + 1);
                    }
                }
            }
        }
        
        /// <summary>
        /// Same steps as add_onSaved, but the new helper carries only the file-progress handler.
        /// </summary>
        public void add_onFileProgress(IFilterWindowEvents_onFileProgressEventHandler handler) {
            int cookie;
            IFilterWindowEvents_SinkHelper helper;
            lock (this)
            {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                helper = new IFilterWindowEvents_SinkHelper();
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_onFileProgressDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }
        
        /// <summary>
        /// Same search as remove_onSaved, matching on the file-progress field. Because the list is
        /// shared, the connection point is released only when no helper of any event kind remains.
        /// </summary>
        public void remove_onFileProgress(IFilterWindowEvents_onFileProgressEventHandler handler) {
            int index;
            IFilterWindowEvents_SinkHelper helper;
            lock (this)
            {
                if ((m_aEventSinkHelpers != null)) {
                    index = 0;
                    while ((index < m_aEventSinkHelpers.Count)) {
                        helper = ((IFilterWindowEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                        if (((helper.m_onFileProgressDelegate != null) 
                                    && (helper.m_onFileProgressDelegate.Equals(handler) == true))) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((m_aEventSinkHelpers.Count > 0)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        index = (index + 1);
                    }
                }
            }
        }
        
        /// <summary>
        /// Same steps as add_onSaved, but the new helper carries only the task-progress handler.
        /// </summary>
        public void add_onTaskProgress(IFilterWindowEvents_onTaskProgressEventHandler handler) {
            int cookie;
            IFilterWindowEvents_SinkHelper helper;
            lock (this)
            {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                helper = new IFilterWindowEvents_SinkHelper();
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_onTaskProgressDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }
        
        /// <summary>
        /// Matches on the task-progress field. Otherwise it behaves exactly like the other two
        /// remove methods, including releasing the shared connection point when the list empties.
        /// </summary>
        public void remove_onTaskProgress(IFilterWindowEvents_onTaskProgressEventHandler handler) {
            int index;
            IFilterWindowEvents_SinkHelper helper;
            lock (this)
            {
                if ((m_aEventSinkHelpers != null)) {
                    index = 0;
                    while ((index < m_aEventSinkHelpers.Count)) {
                        helper = ((IFilterWindowEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                        if (((helper.m_onTaskProgressDelegate != null) 
                                    && (helper.m_onTaskProgressDelegate.Equals(handler) == true))) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((m_aEventSinkHelpers.Count > 0)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        index = (index + 1);
                    }
                }
            }
        }
        
        /// <summary>
        /// The argument must implement IConnectionPointContainer, or the cast throws here rather
        /// than at the first subscription. No connection point is looked up yet.
        /// </summary>
        public IFilterWindowEvents_EventProvider(object pContainer) {
            this.m_ConnectionPointContainer = ((IConnectionPointContainer)(pContainer));
        }
        
        /// <summary>
        /// The event interface's accessors, each passing its handler to the add or remove method
        /// of the same name.
        /// </summary>
        event IFilterWindowEvents_onSavedEventHandler IFilterWindowEvents_Event.onSaved {
            add { add_onSaved(value); }
            remove { remove_onSaved(value); }
        }
        
        event IFilterWindowEvents_onFileProgressEventHandler IFilterWindowEvents_Event.onFileProgress {
            add { add_onFileProgress(value); }
            remove { remove_onFileProgress(value); }
        }
        
        event IFilterWindowEvents_onTaskProgressEventHandler IFilterWindowEvents_Event.onTaskProgress {
            add { add_onTaskProgress(value); }
            remove { remove_onTaskProgress(value); }
        }
        
        public void Dispose() {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Detaches every helper still in the list, releases the connection point and leaves both
        /// fields null, so no handler is called once the provider is disposed.
        /// </summary>
        public void Finalize() {
            int index;
            IFilterWindowEvents_SinkHelper helper;
            lock (this)
            {
                if ((m_ConnectionPoint != null)) {
                    index = 0;
                    while ((index < m_aEventSinkHelpers.Count)) {
                        helper = ((IFilterWindowEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                        m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        index = (index + 1);
                    }
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }
    
    /// <summary>
    /// Sink for the script-interface events. It carries only its cookie and declares no callback
    /// forwarding of its own.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class ITPscriptInterfaceEvents_SinkHelper : ITPscriptInterfaceEvents {
        
        public int m_dwCookie;
        
        internal ITPscriptInterfaceEvents_SinkHelper() {
            m_dwCookie = 0;
        }
    }
    
    /// <summary>
    /// Keeps the same container, list and connection-point state as the filter-window provider, and
    /// its Init looks up the script-interface connection point. It declares no add or remove
    /// methods.
    /// </summary>
    internal sealed class ITPscriptInterfaceEvents_EventProvider : ITPscriptInterfaceEvents_Event, IDisposable {
        
        private IConnectionPointContainer m_ConnectionPointContainer;
        
        private ArrayList m_aEventSinkHelpers;
        
        private IConnectionPoint m_ConnectionPoint;
        
        private void Init() {
            IConnectionPoint pCP = null;
            Guid g;
            g = new Guid("25858565-0831-47A5-8638-631EBDF1EDC4");
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
            this.m_ConnectionPoint = pCP;
            m_aEventSinkHelpers = new ArrayList();
        }
        
        public ITPscriptInterfaceEvents_EventProvider(object pContainer) {
            this.m_ConnectionPointContainer = ((IConnectionPointContainer)(pContainer));
        }
        
        public void Dispose() {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Detaches every helper still in the list, releases the connection point and leaves both
        /// fields null, so no handler is called once the provider is disposed.
        /// </summary>
        public void Finalize() {
            int index;
            ITPscriptInterfaceEvents_SinkHelper helper;
            lock (this)
            {
                if ((m_ConnectionPoint != null)) {
                    index = 0;
                    while ((index < m_aEventSinkHelpers.Count)) {
                        helper = ((ITPscriptInterfaceEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                        m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        index = (index + 1);
                    }
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }
    
    /// <summary>
    /// Instantiating this class creates the engine's COM object from the class GUID. The type
    /// library flags mark the class as creatable and as an application object, and every extern
    /// method is implemented by the runtime, which forwards the call to that object.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FAppObject | TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FPreDeclId)]
    [Guid("8963604B-C6AA-4F9D-9CB1-ED8186BE7371")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport()]
    public class ApplicationClass : IApplication, Application {
        
        // Methods
        
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void minimize();
        
        /// <summary>
        /// The new window comes back as a COM interface reference typed as FilterWindow.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern FilterWindow newWindow();
        
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void restore();
        
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void hide();
        
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void show();
        
        /// <summary>
        /// The engine's BSTR result is marshalled into a .NET string.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string version();
        
        /// <summary>
        /// The application name is passed in as an input-only BSTR.
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void calledFrom([In()] [MarshalAs(UnmanagedType.BStr)] string applicationName);
        
        /// <summary>
        /// The file name goes in as a BSTR, and the window comes back as a COM interface reference.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern FilterWindow findWindow([In()] [MarshalAs(UnmanagedType.BStr)] string filename);
        
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void close();
        
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void quit();
        
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void bringToFront();
        
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void sendToBack();
        
        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void alert([In()] [MarshalAs(UnmanagedType.BStr)] string message);
        
        /// <summary>
        /// Both the file name and the result cross the boundary as BSTRs. The result is returned
        /// exactly as the engine supplies it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string analyzeFile([In()] [MarshalAs(UnmanagedType.BStr)] string filename);
        
        /// <summary>
        /// sampleSize is optional, and callers that omit it pass 100. That default is built into
        /// each calling assembly when it is compiled, so changing it here does not affect callers
        /// until they are recompiled.
        /// </summary>
        [DispId(21)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int isBinaryFile([In()] [MarshalAs(UnmanagedType.BStr)] string filename, [In()] int sampleSize = 100);
        
        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void dummy();
    }
}
