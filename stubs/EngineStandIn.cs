// Stands in for the engine's COM server, which these machines lack: COM activation, the part that
// CoCreateInstance and the class registry play on a machine with the engine installed.
namespace TextPipeEngine.StandIn
{
    using System;
    using System.Runtime.InteropServices;

    public static class EngineStandIn
    {
        /// <summary>
        /// Creates the stand-in object for the COM class (ApplicationClass or TPscriptInterfaceClass)
        /// and returns it as an object of that class, so every call goes through the class's methods.
        /// </summary>
        public static object CreateInstance(Type comClass)
        {
            if (comClass == typeof(ApplicationClass))
                return Wrap(new ApplicationStandIn(), comClass);
            if (comClass == typeof(TPscriptInterfaceClass))
                return Wrap(new TPscriptInterfaceStandIn(), comClass);
            throw new COMException("Class not registered: " + comClass, unchecked((int)0x80040154));
        }

        internal static object Wrap(object standIn, Type comClass)
        {
            IntPtr unknown = Marshal.GetIUnknownForObject(standIn);
            try
            {
                return Marshal.GetTypedObjectForIUnknown(unknown, comClass);
            }
            finally
            {
                Marshal.Release(unknown);
            }
        }
    }
}
