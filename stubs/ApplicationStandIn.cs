// Stands in for the engine's COM server, which these machines lack: its application object.
namespace TextPipeEngine.StandIn
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    public class ApplicationStandIn : Application
    {
        internal readonly List<FilterWindowStandIn> Windows = new List<FilterWindowStandIn>();

        /// <summary>The stand-in's own clipboard, which the windows read and write.</summary>
        public string Clipboard { get; set; } = "";

        public string Caller { get; private set; }

        public string WindowState { get; private set; } = "shown";

        public FilterWindow newWindow()
        {
            var window = new FilterWindowStandIn(this);
            Windows.Add(window);
            return window;
        }

        public FilterWindow findWindow(string filename) =>
            Windows.FirstOrDefault(window => window.FilterFile != null
                && Path.GetFullPath(window.FilterFile) == Path.GetFullPath(filename));

        public string version()
        {
            AssemblyName name = GetType().Assembly.GetName();
            return name.Name + " " + name.Version;
        }

        public void calledFrom(string applicationName) => Caller = applicationName;

        public void show() => WindowState = "shown";

        public void hide() => WindowState = "hidden";

        public void minimize() => WindowState = "minimized";

        public void restore() => WindowState = "restored";

        public void bringToFront() => WindowState = "in front";

        public void sendToBack() => WindowState = "at the back";

        public void alert(string message) => Console.WriteLine(message);

        public string analyzeFile(string filename)
        {
            byte[] bytes = File.ReadAllBytes(filename);
            int lines = bytes.Count(b => b == '\n');
            if (bytes.Length > 0 && bytes[bytes.Length - 1] != '\n')
                lines++;
            return filename + ": " + bytes.Length + " bytes, " + lines + " lines";
        }

        public int isBinaryFile(string filename, int sampleSize)
        {
            var sample = new byte[sampleSize];
            using (FileStream stream = File.OpenRead(filename))
            {
                int read = stream.Read(sample, 0, sampleSize);
                return Array.IndexOf(sample, (byte)0, 0, read) >= 0 ? 1 : 0;
            }
        }

        public void close()
        {
            foreach (FilterWindowStandIn window in Windows.ToList())
                window.close();
        }

        public void quit() => close();

        public void dummy()
        {
        }
    }
}
