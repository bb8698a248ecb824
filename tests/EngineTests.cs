using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using TextPipeEngine;
using TextPipeEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TextPipeEngine.Tests
{
    /// <summary>
    /// Each job of the library through its COM classes, as the example joins them, with the engine
    /// stand-in behind them.
    /// </summary>
    public class EngineTests : IDisposable
    {
        /// <summary>
        /// The GUID in N format, 32 hex digits without hyphens, gives each test a folder no other
        /// test shares, so file names like a.txt can repeat across tests.
        /// </summary>
        readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        readonly ApplicationClass app = (ApplicationClass)EngineStandIn.CreateInstance(typeof(ApplicationClass));

        public void Dispose() => Directory.Delete(folder, true);

        string PathOf(string name) => Path.Combine(folder, name);

        /// <summary>
        /// Returns the full path so a test can hand it straight to addFile or analyzeFile.
        /// </summary>
        string Write(string name, string text)
        {
            File.WriteAllText(PathOf(name), text);
            return PathOf(name);
        }

        /// <summary>The stand-in object behind a COM object, to read the state a call left in the engine.</summary>
        static T StandIn<T>(object comObject) => (T)Marshal.GetObjectForIUnknown(Marshal.GetIUnknownForObject(comObject));

        /// <summary>
        /// Console.SetOut is process-wide, so the previous writer is restored in finally even when
        /// action throws; otherwise later tests would keep writing into this StringWriter.
        /// </summary>
        static string Output(Action action)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Fact]
        public void ApplicationCallsReachTheEngine()
        {
            var engine = StandIn<ApplicationStandIn>(app);
            Assert.StartsWith("TextPipeEngine.StandIn ", app.version());
            app.calledFrom("tests");
            Assert.Equal("tests", engine.Caller);
            app.minimize();
            Assert.Equal("minimized", engine.WindowState);
            app.show();
            Assert.Equal("shown", engine.WindowState);
            // dummy has no visible effect; the test only needs it not to throw.
            app.dummy();
            // alert is expected to print the message as one console line, hence the trailing
            // Environment.NewLine.
            Assert.Equal("hello" + Environment.NewLine, Output(() => app.alert("hello")));

            string filterFile = PathOf("quit.tpf");
            // A window whose filter file is saved can be found by that path, so a null result
            // after quit shows the window is gone.
            app.newWindow().saveFilter(filterFile);
            app.quit();
            Assert.Null(app.findWindow(filterFile));
        }

        [Fact]
        public void InspectsAFile()
        {
            // ab\ncd\n is 6 bytes holding two newlines, hence 2 lines; the start of the report is
            // not checked.
            Assert.EndsWith(": 6 bytes, 2 lines", app.analyzeFile(Write("text.txt", "ab\ncd\n")));
            // The array starts all zero, so after the loop bytes 0 to 149 are 'x' and the first
            // NUL sits at offset 150.
            var bytes = new byte[200];
            bytes[150] = 0;
            for (int i = 0; i < 150; i++)
                bytes[i] = (byte)'x';
            File.WriteAllBytes(PathOf("late-nul.bin"), bytes);
            // The default call is expected to report text, so its scan stops before offset 150;
            // with 200 as the second argument the NUL at 150 is in range and the file counts as
            // binary.
            Assert.Equal(0, app.isBinaryFile(PathOf("late-nul.bin")));
            Assert.Equal(1, app.isBinaryFile(PathOf("late-nul.bin"), 200));
        }

        [Fact]
        public void FindsAWindowByItsFilterFile()
        {
            FilterWindow first = app.newWindow();
            FilterWindow second = app.newWindow();
            second.saveFilter(PathOf("second.tpf"));
            // Two newWindow calls must give distinct windows, and findWindow must pick the one
            // saved under the path, not simply the first window.
            Assert.NotSame(first, second);
            Assert.Same(second, app.findWindow(PathOf("second.tpf")));
            Assert.Null(app.findWindow(PathOf("none.tpf")));
        }

        [Fact]
        public void BuildsAFilterList()
        {
            FilterWindow window = app.newWindow();
            window.startFilters();
            // Each add returns the one-based position of its entry in the list that saveFilter
            // writes: startFilters is entry 1, so the replace filter is 2, the grep 3,
            // makeSubfilterOf takes 4 and the map 5.
            Assert.Equal(2, window.addReplaceFilter("cat", "dog", 0));
            Assert.Equal(3, window.addGrepFilter(0, "dog"));
            window.makeSubfilterOf(2, 3);
            Assert.Equal(5, window.prepareMapFilter());
            window.setMap('a', "b");
            Assert.True(window.setPerl());
            window.endFilters();
            Assert.Equal("a dog", window.processString("a cat"));
            window.saveFilter(PathOf("list.tpf"));
            string[] lines = File.ReadAllLines(PathOf("list.tpf"));
            // One tab-separated line per call from startFilters to endFilters gives 8 lines; index
            // 3 is the makeSubfilterOf call and index 6 the setPerl call with its arguments.
            Assert.Equal(8, lines.Length);
            Assert.Equal("makeSubfilterOf\t2\t3", lines[3]);
            Assert.Equal("setPerl\t4096\tFalse\tFalse\tTrue\tTrue", lines[6]);

            // After clearAllFilters the text passes through unchanged and numbering starts again
            // at 1.
            window.clearAllFilters();
            Assert.Equal("a cat", window.processString("a cat"));
            Assert.Equal(1, window.addCommentFilter("first again"));
        }

        [Fact]
        public void SavesOpensAndAppendsFilterLists()
        {
            FilterWindow writer = app.newWindow();
            // A tab in the search text and a newline in the replacement clash with the
            // tab-separated, line-based filter file, so reading them back intact shows the file
            // keeps them.
            writer.addReplaceFilter("a\tb", "new\nline", 0);
            writer.saveFilter(PathOf("one.tpf"));
            writer.clearAllFilters();
            writer.addReplaceFilter("line", "row", 0);
            writer.saveFilter(PathOf("two.tpf"));

            FilterWindow reader = app.newWindow();
            reader.addReplaceFilter("x", "y", 0);
            // openFilter replaces the window's own x to y filter rather than adding to it, which
            // is why the x in the output stays.
            Assert.True(reader.openFilter(PathOf("one.tpf")));
            Assert.Equal("new\nline x", reader.processString("a\tb x"));
            // appendFilter adds two.tpf after the loaded list, so a, tab, b becomes new, newline,
            // line and then new, newline, row.
            Assert.True(reader.appendFilter(PathOf("two.tpf")));
            Assert.Equal("new\nrow", reader.processString("a\tb"));

            // A failed open returns false, names the file in lastError and leaves the list already
            // loaded in place.
            Assert.False(reader.openFilter(PathOf("missing.tpf")));
            Assert.Contains("missing.tpf", reader.lastError());
            Assert.Equal("new\nrow", reader.processString("a\tb"));
        }

        [Fact]
        public void ProcessesText()
        {
            FilterWindow window = app.newWindow();
            window.addReplaceFilter("one", "two", 0);
            // An empty string from compileFilter means success. The compiled filter keeps the list
            // as it was at that moment, so after the two to three filter is added processString
            // gives three while the compiled one still gives two.
            Assert.Equal("", window.compileFilter());
            window.addReplaceFilter("two", "three", 0);
            Assert.Equal("three", window.processString("one"));
            Assert.Equal("two", window.processStringWithCompiledFilter("one"));
            // processStringsWithCompiledFilter runs between compiledFilterStartJob and
            // compiledFilterEndJob and applies the compiled one to two filter to each line.
            window.compiledFilterStartJob();
            Assert.Equal("two\ntwo", window.processStringsWithCompiledFilter("one\none"));
            window.compiledFilterEndJob();

            var input = new MemoryStream(Encoding.UTF8.GetBytes("one stream"));
            var output = new MemoryStream();
            // processStream uses the current list with both filters, so one becomes three.
            window.processStream(input, output);
            Assert.Equal("three stream", Encoding.UTF8.GetString(output.ToArray()));

            // A replace filter with an empty search text is expected to match nothing and leave
            // the result as before.
            window.addReplaceFilter("", "never", 0);
            Assert.Equal("three", window.processString("one"));
        }

        [Fact]
        public void ProcessesFiles()
        {
            FilterWindow window = app.newWindow();
            window.addReplaceFilter("old", "new", 0);
            Write("a.txt", "old a");
            Write("b.txt", "old b");
            Write("c.log", "old c");
            Write("list.txt", PathOf("c.log") + "\n");
            // The missing file is cleared before execute, which would otherwise fail on it.
            window.addFile(PathOf("missing.txt"));
            window.clearAllFiles();
            // ? matches one character, so ?.txt takes a.txt and b.txt but not list.txt or c.log;
            // c.log comes in through the list file instead.
            window.addFile(PathOf("?.txt"));
            window.addFileList(PathOf("list.txt"));
            window.setInputFiles();
            window.setOutputFiles();
            window.outputFilesTask(0);
            // With files as both input and output, each file is expected to be rewritten in place,
            // leaving lastError empty.
            Assert.True(window.execute());
            Assert.Equal("new a", File.ReadAllText(PathOf("a.txt")));
            Assert.Equal("new b", File.ReadAllText(PathOf("b.txt")));
            Assert.Equal("new c", File.ReadAllText(PathOf("c.log")));
            Assert.Equal("", window.lastError());
        }

        [Fact]
        public void ExecuteReportsAMissingInputFile()
        {
            FilterWindow window = app.newWindow();
            window.addFile(PathOf("missing.txt"));
            // A missing file fails execute, names the file in lastError and leaves the window not
            // running; a wildcard inside a missing folder fails the same way.
            Assert.False(window.execute());
            Assert.Contains("missing.txt", window.lastError());
            Assert.False(window.isRunning());

            window.clearAllFiles();
            window.addFile(PathOf("missing/*.txt"));
            Assert.False(window.execute());
            Assert.Contains("missing/*.txt", window.lastError());
        }

        [Fact]
        public void ExecuteIsRunningUntilItEndsAndStopsWhenTerminated()
        {
            FilterWindow window = app.newWindow();
            window.addReplaceFilter("old", "new", 0);
            window.addFile(Write("a.txt", "old"));
            window.addFile(Write("b.txt", "old"));
            bool runningInside = false;
            // The handler runs while the first file is processed: it records that the window is
            // running then and stops the job from inside.
            window.onFileProgress += percent =>
            {
                runningInside = window.isRunning();
                Assert.True(window.terminate());
            };
            // After terminate, execute returns false, a.txt holds its result and b.txt was never
            // touched; a second terminate returns false as nothing is running.
            Assert.False(window.execute());
            Assert.True(runningInside);
            Assert.False(window.isRunning());
            Assert.False(window.terminate());
            Assert.NotEqual("", window.lastError());
            Assert.Equal("new", File.ReadAllText(PathOf("a.txt")));
            Assert.Equal("old", File.ReadAllText(PathOf("b.txt")));
        }

        [Fact]
        public void ClipboardAndTrialRunLeaveTheFilesAsTheyAre()
        {
            var engine = StandIn<ApplicationStandIn>(app);
            FilterWindow window = app.newWindow();
            window.addReplaceFilter("x", "xx", 0);
            window.addFile(Write("a.txt", "x"));
            // A trial run returns true yet leaves a.txt as x.
            window.setInputTrialRun();
            Assert.True(window.execute());
            window.setInputFiles();
            window.setOutputClipboard();
            Assert.True(window.execute());
            Assert.Equal("x", File.ReadAllText(PathOf("a.txt")));
            Assert.Equal("xx", engine.Clipboard);
            Assert.True(window.executeClipboard());
            Assert.Equal("xxxx", engine.Clipboard);
            window.setInputClipboard();
            Assert.True(window.execute());
            Assert.Equal("xxxxxxxx", engine.Clipboard);
        }

        [Fact]
        public void ScriptInterfaceCallsReachTheEngine()
        {
            // A script interface is made on its own, without an application or window.
            var script = (TPscriptInterfaceClass)EngineStandIn.CreateInstance(typeof(TPscriptInterfaceClass));
            script.setGlobalVar("name", "value");
            Assert.Equal("value", script.getGlobalVar("name"));
            // A variable never set reads as an empty string, not null or an error.
            Assert.Equal("", script.getGlobalVar("unset"));
            Assert.Equal("whole text", script.subFilterEntireText("whole text"));
            // The four log calls each end in a newline while the chunks are written with none, one
            // and two at flushSubFilters and three at finishedWithFile, so the output ends in one
            // twothree exactly.
            string output = Output(() =>
            {
                script.logError("e");
                script.logWarning("w");
                script.logInfo("i");
                script.alert("a");
                script.initSubFilters();
                script.subFilterChunk("one ");
                script.subFilterChunk("two");
                script.flushSubFilters();
                script.subFilterChunk("three");
                script.finishedWithFile();
            });
            Assert.Equal(string.Join(Environment.NewLine, "Error: e", "Warning: w", "Info: i", "Alert: a", "one twothree"), output);

            // After terminate every call throws InvalidOperationException; a fresh instance checks
            // that terminateTextPipe ends the script the same way.
            script.terminate();
            Assert.Throws<InvalidOperationException>(() => script.getGlobalVar("name"));
            var other = (TPscriptInterfaceClass)EngineStandIn.CreateInstance(typeof(TPscriptInterfaceClass));
            other.terminateTextPipe();
            Assert.Throws<InvalidOperationException>(() => other.logInfo("late"));
        }

        [Fact]
        public void ClosesWindows()
        {
            FilterWindow closed = app.newWindow();
            FilterWindow unsaved = app.newWindow();
            closed.saveFilter(PathOf("closed.tpf"));
            unsaved.saveFilter(PathOf("unsaved.tpf"));
            // close and closeWithoutSave both drop the window from findWindow.
            closed.close();
            unsaved.addCommentFilter("never saved");
            unsaved.moveCursorToEnd();
            // The result 2 shows moveCursorToEnd adds no entry of its own.
            Assert.Equal(2, unsaved.addCommentFilter("at the end"));
            unsaved.closeWithoutSave();
            Assert.Null(app.findWindow(PathOf("closed.tpf")));
            Assert.Null(app.findWindow(PathOf("unsaved.tpf")));
            // unsaved.tpf was written while the list was empty, and closeWithoutSave leaves it so.
            Assert.Empty(File.ReadAllLines(PathOf("unsaved.tpf")));
        }
    }
}
