// Stands in for the engine's COM server, which these machines lack: the interface that the engine
// hands to a script filter.
namespace TextPipeEngine.StandIn
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    public class TPscriptInterfaceStandIn : TPscriptInterface
    {
        readonly Dictionary<string, string> globals = new Dictionary<string, string>();
        readonly StringBuilder chunks = new StringBuilder();
        bool ended;

        void CheckRunning()
        {
            if (ended)
                throw new InvalidOperationException("The script has been terminated.");
        }

        void Write(string kind, string text)
        {
            CheckRunning();
            Console.WriteLine(kind + ": " + text);
        }

        public void logError(string messageText) => Write("Error", messageText);

        public void logWarning(string messageText) => Write("Warning", messageText);

        public void logInfo(string messageText) => Write("Info", messageText);

        public void alert(string message) => Write("Alert", message);

        public string getGlobalVar(string Name)
        {
            CheckRunning();
            string value;
            return globals.TryGetValue(Name, out value) ? value : "";
        }

        public void setGlobalVar(string Name, string Value)
        {
            CheckRunning();
            globals[Name] = Value;
        }

        public void initSubFilters()
        {
            CheckRunning();
            chunks.Clear();
        }

        /// <summary>The stand-in holds no sub-filters: it collects the chunks as they are.</summary>
        public void subFilterChunk(string inputString)
        {
            CheckRunning();
            chunks.Append(inputString);
        }

        public string subFilterEntireText(string inputText)
        {
            CheckRunning();
            return inputText;
        }

        public void flushSubFilters()
        {
            CheckRunning();
            // The collected chunks go to the console instead of on through sub-filters.
            Console.Write(chunks.ToString());
            chunks.Clear();
        }

        public void finishedWithFile() => flushSubFilters();

        public void terminate()
        {
            CheckRunning();
            ended = true;
        }

        public void terminateTextPipe() => terminate();
    }
}
