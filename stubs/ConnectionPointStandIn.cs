// Stands in for the engine's COM server, which these machines lack: the connection point through
// which a filter window calls the sinks advised for its events.
namespace TextPipeEngine.StandIn
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    class ConnectionPointStandIn : IConnectionPoint
    {
        readonly IConnectionPointContainer container;
        readonly SortedDictionary<int, IFilterWindowEvents> sinks = new SortedDictionary<int, IFilterWindowEvents>();
        int lastCookie;

        internal ConnectionPointStandIn(IConnectionPointContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// The connection point as the engine hands it out, a COM object, which the event provider
        /// can release with Marshal.ReleaseComObject.
        /// </summary>
        internal IConnectionPoint AsComObject() => (IConnectionPoint)EngineStandIn.Wrap(this, typeof(ConnectionPointObject));

        /// <summary>The sinks advised now, in the order of their cookies.</summary>
        internal List<IFilterWindowEvents> Sinks() => sinks.Values.ToList();

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            pdwCookie = ++lastCookie;
            sinks.Add(pdwCookie, (IFilterWindowEvents)pUnkSink);
        }

        public void Unadvise(int dwCookie) => sinks.Remove(dwCookie);

        public void GetConnectionInterface(out Guid pIID) => pIID = typeof(IFilterWindowEvents).GUID;

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) => ppCPC = container;

        public void EnumConnections(out IEnumConnections ppEnum) => throw new NotSupportedException();
    }

    /// <summary>The COM class as which the connection point is handed out.</summary>
    [ComImport, Guid("B10C16D7-8689-4838-B690-5EFB9A2E8BCF")]
    class ConnectionPointObject
    {
    }
}
