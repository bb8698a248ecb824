/*
 * Declares, for COM interop, a dual interface whose members are named for opening and saving
 * filter definitions, adding filters, choosing input and output, and running them on files, the
 * clipboard, strings or streams. No member has a managed body: each call is handed by the runtime
 * to the COM object behind the interface, so any state and any required call order live in that
 * object. Callers get an object implementing this interface from COM, call the add methods, most
 * of which return an int, and then run the result with execute, executeClipboard, processString or
 * the compiled-filter methods.
 */
namespace TextPipeEngine
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Guid must equal the interface ID the COM object answers to; with a different value,
    /// casting the object to this interface fails with InvalidCastException. Because the interface
    /// is dual, early-bound calls use slots in declaration order and late-bound calls use the
    /// DispIds, so members must not be reordered, removed or inserted in the middle, and their
    /// DispIds must stay as they are.
    /// </summary>
    [ComImport, Guid("2145A51F-9DDB-41CA-B9B5-1EE100CD3811"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IFilterWindow
    {
        /// <summary>
        /// DispIds are written partly in hex and partly in decimal, for example 0x2b here is 43 and
        /// makeSubfilterOf's 20 is 0x14, so convert to one base before choosing an ID for a new
        /// member to avoid a clash.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2b)]
        bool openFilter([In, MarshalAs(UnmanagedType.BStr)] string filename);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(20)]
        void makeSubfilterOf([In] int Parent, [In] int child);
        /// <summary>
        /// Parameters written with "= value" are emitted as optional with that default, so C#
        /// callers may leave off any trailing run of them. The default is copied into the caller's
        /// compiled call, so changing it here has no effect until callers are rebuilt.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x23)]
        int addSelectionFilter([In] int type, [In] int locateMethod, [In] int param1, [In] int param2, [In] int moveTo = 1, [In] bool processIndividually = false, [In] bool excludeDelimiter = false, [In] bool excludeQuotes = false, [In] int delimiter = 0, [In, MarshalAs(UnmanagedType.BStr)] string customDelimiter = "", [In] bool hasHeader = false);
        /// <summary>
        /// Bool parameters and returns on a COM interface marshal by default as VARIANT_BOOL, where
        /// true is -1 and false is 0, not as a one-byte C# bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x22)]
        int addGrepFilter([In] int type_, [In, MarshalAs(UnmanagedType.BStr)] string pattern, [In] bool includeLineNumbers = false, [In] bool includeFilename = false, [In] bool ignoreCase = true, [In] bool countMatches = false, [In] int patternType = 0, [In] bool utf8support = false, [In] bool ignoreEmpty = false);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x21)]
        int addMergeFilter([In] int type_, [In, MarshalAs(UnmanagedType.BStr)] string filename = "");
        /// <summary>
        /// With eleven parameters and seven adjacent bools, positional calls are easy to shift by
        /// one; named arguments such as firstOnly: true keep each flag on its intended parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x13)]
        int addReplaceFilter([In, MarshalAs(UnmanagedType.BStr)] string searchStr, [In, MarshalAs(UnmanagedType.BStr)] string replaceStr, [In] int type, [In] bool matchCase = false, [In] bool wholeWord = false, [In] bool caseSensReplace = false, [In] bool promptOnReplace = false, [In] bool extract = false, [In] bool firstOnly = false, [In] bool skipPromptIdentical = false, [In] int action = 0);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x12)]
        int addNumberFilter([In] int type, [In] int Value);
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall)]
        int addMapFilter([In, MarshalAs(UnmanagedType.BStr)] string filename);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        void addFileList([In, MarshalAs(UnmanagedType.BStr)] string filename);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        int addEOLFilter([In] int inputLineFeeds, [In] int fixedLength, [In] int outputLineFeeds, [In, MarshalAs(UnmanagedType.BStr)] string newLineFeed = "", [In] bool removeBadEOLs = false);
        /// <summary>
        /// isUnicode has a DefaultParameterValue but no Optional flag, and C# treats such a
        /// parameter as required, so C# callers must pass it even though a default is recorded.
        /// </summary>
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        int addSimpleFilter([In] int type, [In, DefaultParameterValue(false)] bool isUnicode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        int addStringFilter([In] int type, [In, MarshalAs(UnmanagedType.BStr)] string str = "", [In] bool matchCase = false);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        int addLineNumberFilter([In] int startNumber, [In] int increment, [In] bool skipBlankIncrement, [In] bool dontNumberBlank, [In, MarshalAs(UnmanagedType.BStr)] string numberFormat, [In] bool dontReset = false);
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        int addCommentFilter([In, MarshalAs(UnmanagedType.BStr)] string comment);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1a)]
        void clearAllFilters();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1c)]
        bool executeClipboard();
        [DispId(0x1b), MethodImpl(MethodImplOptions.InternalCall)]
        bool execute();
        /// <summary>
        /// The returned BSTR is copied into a managed string by the marshaler, and the native copy
        /// is then freed, so callers never release it themselves.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x1d), MethodImpl(MethodImplOptions.InternalCall)]
        string processString([In, MarshalAs(UnmanagedType.BStr)] string inputText);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x19)]
        void clearAllFiles();
        /// <summary>
        /// The defaults 255 and 1 are supplied by the C# compiler at each call site when the caller
        /// omits them; they are not read from the COM type library.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x18)]
        void addFile([In, MarshalAs(UnmanagedType.BStr)] string fileSpec, [In] int subfolder = 255, [In] int action = 1);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void saveFilter([In, MarshalAs(UnmanagedType.BStr)] string filename);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x16)]
        void moveCursorToEnd();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x17)]
        int addSortFilter([In] int type, [In] bool reverse = false, [In] bool removeDuplicates = true, [In] int startColumn = 1, [In] int length = 100, [In] int maxMemory = 0);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(30)]
        int addScriptFilter([In, MarshalAs(UnmanagedType.BStr)] string language, [In, MarshalAs(UnmanagedType.BStr)] string script, [In] int timeout = 30);
        [DispId(0x1f), MethodImpl(MethodImplOptions.InternalCall)]
        int addInsertFilter([In] int insertPos, [In, MarshalAs(UnmanagedType.BStr)] string insertString, [In] int type = 0);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x20)]
        int addDatabaseFilter([In, MarshalAs(UnmanagedType.BStr)] string connectionStr, [In] int mode, [In, MarshalAs(UnmanagedType.BStr)] string fieldDelimiter = ",", [In, MarshalAs(UnmanagedType.BStr)] string textQualifier = "\"", [In] bool generateHeader = false, [In, MarshalAs(UnmanagedType.BStr)] string insertTable = "", [In] int timeout = 30, [In] bool prepareQuery = false);
        /// <summary>
        /// compileFilter returns a BSTR like processString; processStringWithCompiledFilter,
        /// compiledFilterStartJob, compiledFilterEndJob and processStringsWithCompiledFilter sit
        /// near it with the same compiledFilter naming, but this declaration states nothing about
        /// the order in which they must be called.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x24), MethodImpl(MethodImplOptions.InternalCall)]
        string compileFilter();
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x25), MethodImpl(MethodImplOptions.InternalCall)]
        string processStringWithCompiledFilter([In, MarshalAs(UnmanagedType.BStr)] string inputText);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x26)]
        void close();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x29)]
        void closeWithoutSave();
        [DispId(0x2c), MethodImpl(MethodImplOptions.InternalCall)]
        bool isRunning();
        /// <summary>
        /// All four parameters are optional, so addHeadTailFilter() with no arguments passes false,
        /// false, false and 10.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27)]
        int addHeadTailFilter([In] bool includeOrExclude = false, [In] bool linesOrBytes = false, [In] bool startOrEnd = false, [In] int count = 10);
        [DispId(50), MethodImpl(MethodImplOptions.InternalCall)]
        int addRunFilter([In, MarshalAs(UnmanagedType.BStr)] string commandLine, [In, MarshalAs(UnmanagedType.BStr)] string inputFilename, [In, MarshalAs(UnmanagedType.BStr)] string outputFilename, [In] bool removeOutputFiles = true, [In] bool minimize = false);
        [DispId(0x33), MethodImpl(MethodImplOptions.InternalCall)]
        int addSplitFilter([In] int type, [In] int splitSize, [In, MarshalAs(UnmanagedType.BStr)] string splitChar, [In] int splitCharPos, [In] int splitCharCount, [In] int splitLines = 60, [In, MarshalAs(UnmanagedType.BStr)] string splitFilename = "%f.%e.%3.3d", [In] int firstFileNumber = 0, [In] bool preventOverload = false);
        [DispId(0x36), MethodImpl(MethodImplOptions.InternalCall)]
        int addSecondaryOutputFilter([In] int mode = 1, [In] int testMode = 0, [In] bool retainDate = false, [In] bool append = false, [In] int onlyOutputChangedFiles = 0, [In, MarshalAs(UnmanagedType.BStr)] string folder = "", [In, MarshalAs(UnmanagedType.BStr)] string extension = "", [In] bool keepStructure = false, [In, MarshalAs(UnmanagedType.BStr)] string mergeFilename = "", [In] bool ignoreStartFolder = false, [In] bool openOutputOnCompletion = false, [In] bool removeEmpty = false);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x3d)]
        int addDuplicatesFilter([In] int type, [In] bool ignoreCase, [In] int startColumn = 1, [In] int length = 1000, [In] bool includeOne = false, [In, MarshalAs(UnmanagedType.BStr)] string formatResults = "%d %s");
        [DispId(0x41), MethodImpl(MethodImplOptions.InternalCall)]
        int addMathsFilter([In] int operation, [In] int operand);
        [DispId(0x42), MethodImpl(MethodImplOptions.InternalCall)]
        int prepareMapFilter();
        [DispId(0x43), MethodImpl(MethodImplOptions.InternalCall)]
        void setMap([In] int character, [In, MarshalAs(UnmanagedType.BStr)] string outputString);
        /// <summary>
        /// Neither parameter carries the Optional flag, so C# callers must pass both values even
        /// though 0 and "" are recorded as defaults.
        /// </summary>
        [DispId(0x44), MethodImpl(MethodImplOptions.InternalCall)]
        int prepareUnicodeMapFilter([In, DefaultParameterValue(0)] int unenteredValues, [In, MarshalAs(UnmanagedType.BStr), DefaultParameterValue("")] string replaceWith);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x45)]
        void setUnicodeMap([In] int characterIndex, [In, MarshalAs(UnmanagedType.BStr)] string outputString = "");
        [DispId(70), MethodImpl(MethodImplOptions.InternalCall)]
        int addStringFilterFile([In] int type, [In, MarshalAs(UnmanagedType.BStr)] string filename, [In] bool matchCase = false);
        [DispId(0x47), MethodImpl(MethodImplOptions.InternalCall)]
        void startFilters();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x48)]
        void endFilters();
        [DispId(0x49), MethodImpl(MethodImplOptions.InternalCall)]
        void startSubfilters();
        [DispId(0x4a), MethodImpl(MethodImplOptions.InternalCall)]
        void endSubfilters();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4b)]
        bool setEditDistance([In] int threshold = 2);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4c)]
        bool setPerl([In] int bufferSize = 0x1000, [In] bool greedyMatching = false, [In] bool allowComments = false, [In] bool dotMatchesNewline = true, [In] bool utf8support = true);
        /// <summary>
        /// As with prepareUnicodeMapFilter, bufferSize has a recorded default of 0x1000 (4096) but
        /// is not optional in C#, unlike the bufferSize of setPerl, which uses the "= value" form.
        /// </summary>
        [DispId(0x4d), MethodImpl(MethodImplOptions.InternalCall)]
        bool setBufferSize([In, DefaultParameterValue(0x1000)] int bufferSize);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4f)]
        void compiledFilterStartJob();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(80)]
        void compiledFilterEndJob();
        /// <summary>
        /// DispId 0x51 (81) follows compiledFilterEndJob's 80, while setUnicodeMap2 below has 0x4e
        /// (78): DispIds need not follow declaration order, but the slot order given by declaration
        /// order must not change.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x51), MethodImpl(MethodImplOptions.InternalCall)]
        string processStringsWithCompiledFilter([In, MarshalAs(UnmanagedType.BStr)] string inputText);
        [DispId(0x4e), MethodImpl(MethodImplOptions.InternalCall)]
        void setUnicodeMap2([In, MarshalAs(UnmanagedType.BStr)] string startRange, [In, MarshalAs(UnmanagedType.BStr)] string endRange, [In, MarshalAs(UnmanagedType.BStr)] string outputString = "");
        /// <summary>
        /// The nine flags from matchCase to onlyLogOnReplace are marked Optional, but logSummary is
        /// not, so C# callers must supply logSummary. To skip any earlier flags they use named
        /// arguments, for example addReplaceListFilter(file, type, logSummary: false).
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x52)]
        int addReplaceListFilter([In, MarshalAs(UnmanagedType.BStr)] string filename, [In] int type, [In, Optional, DefaultParameterValue(false)] bool matchCase, [In, DefaultParameterValue(false), Optional] bool wholeWord, [In, Optional, DefaultParameterValue(false)] bool caseSensReplace, [In, Optional, DefaultParameterValue(false)] bool promptOnReplace, [In, Optional, DefaultParameterValue(false)] bool firstOnly, [In, Optional, DefaultParameterValue(false)] bool skipPromptIdentical, [In, Optional, DefaultParameterValue(false)] bool simultaneous, [In, DefaultParameterValue(false), Optional] bool longestFirst, [In, DefaultParameterValue(true), Optional] bool onlyLogOnReplace, [In, DefaultParameterValue(false)] bool logSummary);
        /// <summary>
        /// None of the four parameters after endTag has the Optional flag, so C# callers must pass
        /// all eight arguments. The recorded bufferSize default is 0x8000 (32768).
        /// </summary>
        [DispId(0x53), MethodImpl(MethodImplOptions.InternalCall)]
        int addXMLFilter([In] int findType, [In, MarshalAs(UnmanagedType.BStr)] string tag, [In, MarshalAs(UnmanagedType.BStr)] string attribute, [In, MarshalAs(UnmanagedType.BStr)] string endTag, [In, DefaultParameterValue(false)] bool includeText, [In, DefaultParameterValue(false)] bool includeQuotes, [In, DefaultParameterValue(false)] bool matchCase, [DefaultParameterValue(0x8000), In] int bufferSize);
        [DispId(0x54), MethodImpl(MethodImplOptions.InternalCall)]
        void setInputFiles();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x55)]
        void setOutputFiles();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x56)]
        void setInputClipboard();
        [DispId(0x57), MethodImpl(MethodImplOptions.InternalCall)]
        void setInputTrialRun();
        [DispId(0x58), MethodImpl(MethodImplOptions.InternalCall)]
        void setOutputClipboard();
        /// <summary>
        /// The two conversion overloads differ in how the conversion is given, an int code here and
        /// a pair of strings in addUnicodeConversionFilter2, and both default errorChar to a single
        /// space.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(90)]
        int addUnicodeConversionFilter([In] bool toUnicode, [In] int conversion, [In, MarshalAs(UnmanagedType.BStr)] string errorChar = " ");
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x5b)]
        int addUnicodeConversionFilter2([In, MarshalAs(UnmanagedType.BStr)] string convertFrom, [In, MarshalAs(UnmanagedType.BStr)] string convertTo, [In, MarshalAs(UnmanagedType.BStr)] string errorChar = " ");
        /// <summary>
        /// initial and reset carry recorded defaults without the Optional flag, while valueBreak
        /// uses "= false". A C# caller can therefore leave off only valueBreak and must pass
        /// initial and reset.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x59)]
        int addCaptureFilter([In, MarshalAs(UnmanagedType.BStr)] string varname, [In, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string initial, [DefaultParameterValue(1), In] int reset, [In] bool valueBreak = false);
        /// <summary>
        /// mainframeCopybook uses C# optional syntax and returns bool. addMainframeCopybookFilter
        /// below takes mostly the same options plus three more and returns an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x5c)]
        bool mainframeCopybook([In, MarshalAs(UnmanagedType.BStr)] string copybook, [In] int outputFormat = 1, [In] bool overlapComp = false, [In] bool trimFields = true, [In] bool onlyNumeric = false, [In] bool comp3canBeUnsigned = false, [In] bool removeFiller = true, [In] bool header = true);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60)]
        void outputFilesTask([In] int task);
        [DispId(0x63), MethodImpl(MethodImplOptions.InternalCall)]
        int addConcordanceFilter([In] int type, [In] int before, [In] int after, [In, MarshalAs(UnmanagedType.BStr)] string outputFormat, [In, MarshalAs(UnmanagedType.BStr)] string dictionary);
        /// <summary>
        /// The parameters from outputFormat through forceQuotes are optional, but
        /// ignoreLeadingColumns and ignore72plus lack the Optional flag, so C# callers must pass
        /// both. They can do so by name to skip the optional ones in between.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(100)]
        int addMainframeCopybookFilter([In, MarshalAs(UnmanagedType.BStr)] string copybook, [DefaultParameterValue(1), Optional, In] int outputFormat, [In, Optional, DefaultParameterValue(false)] bool overlapComp, [Optional, In, DefaultParameterValue(true)] bool trimFields, [Optional, In, DefaultParameterValue(false)] bool onlyNumeric, [In, Optional, DefaultParameterValue(false)] bool comp3canBeUnsigned, [Optional, In, DefaultParameterValue(true)] bool removeFiller, [DefaultParameterValue(true), In, Optional] bool header, [DefaultParameterValue(false), Optional, In] bool forceQuotes, [DefaultParameterValue(false), In] bool ignoreLeadingColumns, [DefaultParameterValue(false), In] bool ignore72plus);
        /// <summary>
        /// The @ prefix lets the C# keywords in and out serve as parameter names. Both objects are
        /// marshaled as IDispatch pointers, so each argument must be a COM-visible object that
        /// exposes IDispatch.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x66)]
        void processStream([In, MarshalAs(UnmanagedType.IDispatch)] object @in, [In, MarshalAs(UnmanagedType.IDispatch)] object @out);
        [DispId(0x67), MethodImpl(MethodImplOptions.InternalCall)]
        bool terminate();
        /// <summary>
        /// Every parameter after columnSpec has a recorded default but no Optional flag, so C#
        /// callers must supply all nine arguments despite the defaults shown.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6a)]
        int addSelectionFilter2([In] int type, [In, MarshalAs(UnmanagedType.BStr)] string columnSpec, [In, DefaultParameterValue(1)] int moveTo, [DefaultParameterValue(false), In] bool processIndividually, [DefaultParameterValue(false), In] bool excludeDelimiter, [In, DefaultParameterValue(false)] bool excludeQuotes, [DefaultParameterValue(0), In] int delimiter, [DefaultParameterValue(""), In, MarshalAs(UnmanagedType.BStr)] string customDelimiter, [DefaultParameterValue(false), In] bool hasHeader);
        /// <summary>
        /// lastError takes no arguments and returns a BSTR that is marshaled like processString's
        /// result. Several members here report only a bool or nothing, and this method is the one
        /// declared here that returns a text value without taking input text.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6b)]
        string lastError();
        /// <summary>
        /// DispId 110 is 0x6e in hex. It is the highest ID in the interface, so an ID above 110
        /// cannot collide with any existing member.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(110)]
        bool appendFilter([In, MarshalAs(UnmanagedType.BStr)] string filename);
    }
}
