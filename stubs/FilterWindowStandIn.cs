// Stands in for the engine's COM server, which these machines lack: a filter window, with its filter
// list, its files and its events.
namespace TextPipeEngine.StandIn
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Text;
    using System.Text.RegularExpressions;

    public class FilterWindowStandIn : FilterWindow, IConnectionPointContainer
    {
        readonly ApplicationStandIn application;
        readonly ConnectionPointStandIn connectionPoint;
        readonly List<string[]> filters = new List<string[]>();
        readonly List<string> fileSpecs = new List<string>();
        List<string[]> compiled;
        IFilterWindowEvents_Event eventProvider;
        string error = "";
        bool inputClipboard, trialRun, outputClipboard, running, stopping;

        internal FilterWindowStandIn(ApplicationStandIn application)
        {
            this.application = application;
            connectionPoint = new ConnectionPointStandIn(this);
        }

        /// <summary>The filter file last saved or opened, or null.</summary>
        internal string FilterFile { get; private set; }

        /// <summary>Appends one entry, the call's name and its arguments, and returns its number.</summary>
        int Add(string name, params object[] args)
        {
            filters.Add(new[] { name }.Concat(args.Select(arg => Convert.ToString(arg, CultureInfo.InvariantCulture))).ToArray());
            return filters.Count;
        }

        /// <summary>Runs the text through a filter list: only the replace filter changes it, and one with an empty search text finds nothing.</summary>
        static string Run(List<string[]> list, string text)
        {
            if (list == null)
                throw new InvalidOperationException("No compiled filter: call compileFilter first.");
            foreach (string[] entry in list)
                if (entry[0] == nameof(addReplaceFilter) && entry[1].Length > 0)
                    text = text.Replace(entry[1], entry[2]);
            return text;
        }

        void Raise(Action<IFilterWindowEvents> call)
        {
            foreach (IFilterWindowEvents sink in connectionPoint.Sinks())
                call(sink);
        }

        // Filters and settings, each recorded as one entry of the list.
        public void makeSubfilterOf(int Parent, int child) =>
            Add(nameof(makeSubfilterOf), Parent, child);
        public int addSelectionFilter(int type, int locateMethod, int param1, int param2, int moveTo, bool processIndividually, bool excludeDelimiter, bool excludeQuotes, int delimiter, string customDelimiter, bool hasHeader) =>
            Add(nameof(addSelectionFilter), type, locateMethod, param1, param2, moveTo, processIndividually, excludeDelimiter, excludeQuotes, delimiter, customDelimiter, hasHeader);
        public int addGrepFilter(int type_, string pattern, bool includeLineNumbers, bool includeFilename, bool ignoreCase, bool countMatches, int patternType, bool utf8support, bool ignoreEmpty) =>
            Add(nameof(addGrepFilter), type_, pattern, includeLineNumbers, includeFilename, ignoreCase, countMatches, patternType, utf8support, ignoreEmpty);
        public int addMergeFilter(int type_, string filename) =>
            Add(nameof(addMergeFilter), type_, filename);
        public int addReplaceFilter(string searchStr, string replaceStr, int type, bool matchCase, bool wholeWord, bool caseSensReplace, bool promptOnReplace, bool extract, bool firstOnly, bool skipPromptIdentical, int action) =>
            Add(nameof(addReplaceFilter), searchStr, replaceStr, type, matchCase, wholeWord, caseSensReplace, promptOnReplace, extract, firstOnly, skipPromptIdentical, action);
        public int addNumberFilter(int type, int Value) =>
            Add(nameof(addNumberFilter), type, Value);
        public int addMapFilter(string filename) =>
            Add(nameof(addMapFilter), filename);
        public int addEOLFilter(int inputLineFeeds, int fixedLength, int outputLineFeeds, string newLineFeed, bool removeBadEOLs) =>
            Add(nameof(addEOLFilter), inputLineFeeds, fixedLength, outputLineFeeds, newLineFeed, removeBadEOLs);
        public int addSimpleFilter(int type, bool isUnicode) =>
            Add(nameof(addSimpleFilter), type, isUnicode);
        public int addStringFilter(int type, string str, bool matchCase) =>
            Add(nameof(addStringFilter), type, str, matchCase);
        public int addLineNumberFilter(int startNumber, int increment, bool skipBlankIncrement, bool dontNumberBlank, string numberFormat, bool dontReset) =>
            Add(nameof(addLineNumberFilter), startNumber, increment, skipBlankIncrement, dontNumberBlank, numberFormat, dontReset);
        public int addCommentFilter(string comment) =>
            Add(nameof(addCommentFilter), comment);
        public int addSortFilter(int type, bool reverse, bool removeDuplicates, int startColumn, int length, int maxMemory) =>
            Add(nameof(addSortFilter), type, reverse, removeDuplicates, startColumn, length, maxMemory);
        public int addScriptFilter(string language, string script, int timeout) =>
            Add(nameof(addScriptFilter), language, script, timeout);
        public int addInsertFilter(int insertPos, string insertString, int type) =>
            Add(nameof(addInsertFilter), insertPos, insertString, type);
        public int addDatabaseFilter(string connectionStr, int mode, string fieldDelimiter, string textQualifier, bool generateHeader, string insertTable, int timeout, bool prepareQuery) =>
            Add(nameof(addDatabaseFilter), connectionStr, mode, fieldDelimiter, textQualifier, generateHeader, insertTable, timeout, prepareQuery);
        public int addHeadTailFilter(bool includeOrExclude, bool linesOrBytes, bool startOrEnd, int count) =>
            Add(nameof(addHeadTailFilter), includeOrExclude, linesOrBytes, startOrEnd, count);
        public int addRunFilter(string commandLine, string inputFilename, string outputFilename, bool removeOutputFiles, bool minimize) =>
            Add(nameof(addRunFilter), commandLine, inputFilename, outputFilename, removeOutputFiles, minimize);
        public int addSplitFilter(int type, int splitSize, string splitChar, int splitCharPos, int splitCharCount, int splitLines, string splitFilename, int firstFileNumber, bool preventOverload) =>
            Add(nameof(addSplitFilter), type, splitSize, splitChar, splitCharPos, splitCharCount, splitLines, splitFilename, firstFileNumber, preventOverload);
        public int addSecondaryOutputFilter(int mode, int testMode, bool retainDate, bool append, int onlyOutputChangedFiles, string folder, string extension, bool keepStructure, string mergeFilename, bool ignoreStartFolder, bool openOutputOnCompletion, bool removeEmpty) =>
            Add(nameof(addSecondaryOutputFilter), mode, testMode, retainDate, append, onlyOutputChangedFiles, folder, extension, keepStructure, mergeFilename, ignoreStartFolder, openOutputOnCompletion, removeEmpty);
        public int addDuplicatesFilter(int type, bool ignoreCase, int startColumn, int length, bool includeOne, string formatResults) =>
            Add(nameof(addDuplicatesFilter), type, ignoreCase, startColumn, length, includeOne, formatResults);
        public int addMathsFilter(int operation, int operand) =>
            Add(nameof(addMathsFilter), operation, operand);
        public int prepareMapFilter() =>
            Add(nameof(prepareMapFilter));
        public void setMap(int character, string outputString) =>
            Add(nameof(setMap), character, outputString);
        public int prepareUnicodeMapFilter(int unenteredValues, string replaceWith) =>
            Add(nameof(prepareUnicodeMapFilter), unenteredValues, replaceWith);
        public void setUnicodeMap(int characterIndex, string outputString) =>
            Add(nameof(setUnicodeMap), characterIndex, outputString);
        public int addStringFilterFile(int type, string filename, bool matchCase) =>
            Add(nameof(addStringFilterFile), type, filename, matchCase);
        public void startFilters() =>
            Add(nameof(startFilters));
        public void endFilters() =>
            Add(nameof(endFilters));
        public void startSubfilters() =>
            Add(nameof(startSubfilters));
        public void endSubfilters() =>
            Add(nameof(endSubfilters));
        public bool setEditDistance(int threshold) {
            Add(nameof(setEditDistance), threshold);
            return true;
        }
        public bool setPerl(int bufferSize, bool greedyMatching, bool allowComments, bool dotMatchesNewline, bool utf8support) {
            Add(nameof(setPerl), bufferSize, greedyMatching, allowComments, dotMatchesNewline, utf8support);
            return true;
        }
        public bool setBufferSize(int bufferSize) {
            Add(nameof(setBufferSize), bufferSize);
            return true;
        }
        public void setUnicodeMap2(string startRange, string endRange, string outputString) =>
            Add(nameof(setUnicodeMap2), startRange, endRange, outputString);
        public int addReplaceListFilter(string filename, int type, bool matchCase, bool wholeWord, bool caseSensReplace, bool promptOnReplace, bool firstOnly, bool skipPromptIdentical, bool simultaneous, bool longestFirst, bool onlyLogOnReplace, bool logSummary) =>
            Add(nameof(addReplaceListFilter), filename, type, matchCase, wholeWord, caseSensReplace, promptOnReplace, firstOnly, skipPromptIdentical, simultaneous, longestFirst, onlyLogOnReplace, logSummary);
        public int addXMLFilter(int findType, string tag, string attribute, string endTag, bool includeText, bool includeQuotes, bool matchCase, int bufferSize) =>
            Add(nameof(addXMLFilter), findType, tag, attribute, endTag, includeText, includeQuotes, matchCase, bufferSize);
        public int addUnicodeConversionFilter(bool toUnicode, int conversion, string errorChar) =>
            Add(nameof(addUnicodeConversionFilter), toUnicode, conversion, errorChar);
        public int addUnicodeConversionFilter2(string convertFrom, string convertTo, string errorChar) =>
            Add(nameof(addUnicodeConversionFilter2), convertFrom, convertTo, errorChar);
        public int addCaptureFilter(string varname, string initial, int reset, bool valueBreak) =>
            Add(nameof(addCaptureFilter), varname, initial, reset, valueBreak);
        public bool mainframeCopybook(string copybook, int outputFormat, bool overlapComp, bool trimFields, bool onlyNumeric, bool comp3canBeUnsigned, bool removeFiller, bool header) {
            Add(nameof(mainframeCopybook), copybook, outputFormat, overlapComp, trimFields, onlyNumeric, comp3canBeUnsigned, removeFiller, header);
            return true;
        }
        public int addConcordanceFilter(int type, int before, int after, string outputFormat, string dictionary) =>
            Add(nameof(addConcordanceFilter), type, before, after, outputFormat, dictionary);
        public int addMainframeCopybookFilter(string copybook, int outputFormat, bool overlapComp, bool trimFields, bool onlyNumeric, bool comp3canBeUnsigned, bool removeFiller, bool header, bool forceQuotes, bool ignoreLeadingColumns, bool ignore72plus) =>
            Add(nameof(addMainframeCopybookFilter), copybook, outputFormat, overlapComp, trimFields, onlyNumeric, comp3canBeUnsigned, removeFiller, header, forceQuotes, ignoreLeadingColumns, ignore72plus);
        public int addSelectionFilter2(int type, string columnSpec, int moveTo, bool processIndividually, bool excludeDelimiter, bool excludeQuotes, int delimiter, string customDelimiter, bool hasHeader) =>
            Add(nameof(addSelectionFilter2), type, columnSpec, moveTo, processIndividually, excludeDelimiter, excludeQuotes, delimiter, customDelimiter, hasHeader);

        public void clearAllFilters() => filters.Clear();

        public void moveCursorToEnd()
        {
            // The stand-in always adds at the end of the list, where this puts the cursor.
        }

        // A saved filter list holds one entry a line, its fields separated by tabs.
        static string Escape(string field) =>
            field.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");

        static string Unescape(string field) =>
            Regex.Replace(field, @"\\(.)", m => m.Value == "\\t" ? "\t" : m.Value == "\\r" ? "\r" : m.Value == "\\n" ? "\n" : m.Groups[1].Value);

        public void saveFilter(string filename)
        {
            File.WriteAllLines(filename, filters.Select(entry => string.Join("\t", entry.Select(Escape))));
            FilterFile = filename;
            Raise(sink => sink.onSaved(filename));
        }

        bool Load(string filename, bool append)
        {
            if (!File.Exists(filename))
            {
                error = "Filter file not found: " + filename;
                return false;
            }
            if (!append)
            {
                filters.Clear();
                FilterFile = filename;
            }
            foreach (string line in File.ReadAllLines(filename))
                filters.Add(line.Split('\t').Select(Unescape).ToArray());
            return true;
        }

        public bool openFilter(string filename) => Load(filename, false);

        public bool appendFilter(string filename) => Load(filename, true);

        public string processString(string inputText) => Run(filters, inputText);

        /// <summary>Keeps the filter list as it is now; returns the compiler's errors, of which there are none.</summary>
        public string compileFilter()
        {
            compiled = new List<string[]>(filters);
            return "";
        }

        public string processStringWithCompiledFilter(string inputText) => Run(compiled, inputText);

        public string processStringsWithCompiledFilter(string inputText) => Run(compiled, inputText);

        public void compiledFilterStartJob()
        {
            // The stand-in keeps nothing from one string of a job to the next.
        }

        public void compiledFilterEndJob()
        {
        }

        public void processStream(object @in, object @out)
        {
            var writer = new StreamWriter((Stream)@out);
            writer.Write(Run(filters, new StreamReader((Stream)@in).ReadToEnd()));
            writer.Flush();
        }

        public void addFile(string fileSpec, int subfolder, int action) => fileSpecs.Add(fileSpec);

        public void addFileList(string filename) => fileSpecs.AddRange(File.ReadAllLines(filename).Where(line => line.Length > 0));

        public void clearAllFiles() => fileSpecs.Clear();

        public void setInputFiles() => inputClipboard = trialRun = false;

        public void setInputClipboard()
        {
            inputClipboard = true;
            trialRun = false;
        }

        public void setInputTrialRun()
        {
            inputClipboard = false;
            trialRun = true;
        }

        public void setOutputFiles() => outputClipboard = false;

        public void setOutputClipboard() => outputClipboard = true;

        public void outputFilesTask(int task)
        {
            // The stand-in has one task for output files: it writes each result over its input file.
        }

        IEnumerable<string> Files()
        {
            foreach (string spec in fileSpecs)
            {
                string name = Path.GetFileName(spec);
                string folder = Path.GetDirectoryName(Path.GetFullPath(spec));
                // A wildcard in a missing folder stays as it is, so that execute reports it as a missing input.
                if (name.IndexOfAny(new[] { '*', '?' }) < 0 || !Directory.Exists(folder))
                    yield return spec;
                else
                    foreach (string file in Directory.GetFiles(folder, name).OrderBy(file => file))
                        yield return file;
            }
        }

        public bool execute() => Execute(inputClipboard ? null : Files().ToList());

        public bool executeClipboard() => Execute(null);

        /// <summary>
        /// Runs the filter list over each file, or over the clipboard when files is null. A trial run
        /// writes no file; clipboard output replaces the clipboard once all inputs are done.
        /// </summary>
        bool Execute(List<string> files)
        {
            var clipboard = new StringBuilder();
            int count = files == null ? 1 : files.Count;
            error = "";
            running = true;
            stopping = false;
            try
            {
                for (int i = 0; i < count; i++)
                {
                    if (stopping)
                    {
                        error = "Terminated.";
                        return false;
                    }
                    try
                    {
                        string output = Run(filters, files == null ? application.Clipboard : File.ReadAllText(files[i]));
                        if (files == null || outputClipboard)
                            clipboard.Append(output);
                        else if (!trialRun)
                            File.WriteAllText(files[i], output);
                    }
                    catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                    {
                        error = e.Message;
                        return false;
                    }
                    // File progress jumps straight to 100 once per input, with no steps in
                    // between; task progress rises by whole inputs, so four files give 25, 50, 75
                    // and 100.
                    Raise(sink => sink.onFileProgress(100));
                    Raise(sink => sink.onTaskProgress((i + 1) * 100 / count));
                }
                if (files == null || outputClipboard)
                    application.Clipboard = clipboard.ToString();
                return true;
            }
            finally
            {
                running = false;
            }
        }

        public bool isRunning() => running;

        public bool terminate()
        {
            stopping = running;
            return running;
        }

        public string lastError() => error;

        /// <summary>
        /// Closes the window; the stand-in saves a filter list only when saveFilter is called. Like the
        /// runtime releasing a COM object, it disposes the event provider, which detaches every sink.
        /// </summary>
        public void close() => closeWithoutSave();

        public void closeWithoutSave()
        {
            (eventProvider as IDisposable)?.Dispose();
            eventProvider = null;
            application.Windows.Remove(this);
        }

        /// <summary>
        /// Does for the window's events what the runtime does for a COM object's: creates the provider
        /// named by the event interface's ComEventInterface attribute, the window as its container.
        /// </summary>
        IFilterWindowEvents_Event Events
        {
            get
            {
                if (eventProvider == null)
                {
                    var attribute = (ComEventInterfaceAttribute)Attribute.GetCustomAttribute(typeof(IFilterWindowEvents_Event), typeof(ComEventInterfaceAttribute));
                    eventProvider = (IFilterWindowEvents_Event)Activator.CreateInstance(attribute.EventProvider,
                        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { this }, null);
                }
                return eventProvider;
            }
        }

        public event IFilterWindowEvents_onSavedEventHandler onSaved
        {
            add { Events.onSaved += value; }
            remove { Events.onSaved -= value; }
        }

        public event IFilterWindowEvents_onFileProgressEventHandler onFileProgress
        {
            add { Events.onFileProgress += value; }
            remove { Events.onFileProgress -= value; }
        }

        public event IFilterWindowEvents_onTaskProgressEventHandler onTaskProgress
        {
            add { Events.onTaskProgress += value; }
            remove { Events.onTaskProgress -= value; }
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) => throw new NotSupportedException();

        /// <summary>
        /// For any other interface this returns null, which reaches a COM caller as success with a
        /// null pointer, where COM's connection-point rules call for the CONNECT_E_NOCONNECTION
        /// error.
        /// </summary>
        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) =>
            ppCP = riid == typeof(IFilterWindowEvents).GUID ? connectionPoint.AsComObject() : null;
    }
}
