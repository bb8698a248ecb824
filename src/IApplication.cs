/*
 * Declares the application's dual COM interface: calls that manage the engine's own window, create
 * or look up filter windows, and inspect files. ComImport with FDual means declaration order fixes
 * the vtable slots while DispIds serve late-bound calls, so neither may change apart from the
 * engine's type library.
 */
namespace TextPipeEngine {
    using System.Runtime.InteropServices;

    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("8D0BB189-B663-4036-9152-A0C324510F2D")]
    [ComImport()]
    public interface IApplication {

        [DispId(23)]
        void minimize();

        /// <summary>
        /// Returns the coclass interface, so the caller gets the window's methods and its events in
        /// one reference.
        /// </summary>
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        FilterWindow newWindow();

        [DispId(1)]
        void restore();

        [DispId(3)]
        void hide();

        [DispId(4)]
        void show();

        [DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string version();

        [DispId(6)]
        void calledFrom(
            [In()]
            [MarshalAs(UnmanagedType.BStr)]
            string applicationName);

        [DispId(7)]
        [return: MarshalAs(UnmanagedType.Interface)]
        FilterWindow findWindow(
            [In()]
            [MarshalAs(UnmanagedType.BStr)]
            string filename);

        [DispId(8)]
        void close();

        [DispId(9)]
        void quit();

        [DispId(10)]
        void bringToFront();

        [DispId(11)]
        void sendToBack();

        [DispId(17)]
        void alert(
            [In()]
            [MarshalAs(UnmanagedType.BStr)]
            string message);

        [DispId(20)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string analyzeFile(
            [In()]
            [MarshalAs(UnmanagedType.BStr)]
            string filename);

        /// <summary>
        /// C# callers that omit sampleSize pass 100. The default is compiled into each calling
        /// site, so changing it here affects only code rebuilt against this interface.
        /// </summary>
        [DispId(21)]
        int isBinaryFile(
            [In()]
            [MarshalAs(UnmanagedType.BStr)]
            string filename,
            [In()]
            int sampleSize = 100);

        [DispId(22)]
        void dummy();
    }
}
