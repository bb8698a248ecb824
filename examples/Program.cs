// The library's example: replaces text in a file through the engine's COM classes. On these
// machines the engine stand-in in stubs/ plays the engine's COM server.
using System;
using System.IO;
using TextPipeEngine;
using TextPipeEngine.StandIn;

static class Program
{
    /// <summary>
    /// Returns 2 for a wrong argument count, 1 if execute fails and 0 if it succeeds.
    /// </summary>
    static int Main(string[] args)
    {
        // Valid counts are odd and at least 3, the file plus whole pairs: 3 and 5 pass, while 1, 2
        // or 4 are rejected.
        if (args.Length < 3 || args.Length % 2 == 0)
        {
            Console.Error.WriteLine("usage: TextPipeExample.exe FILE SEARCH REPLACEMENT [SEARCH REPLACEMENT ...]");
            return 2;
        }
        var app = (ApplicationClass)EngineStandIn.CreateInstance(typeof(ApplicationClass));
        app.calledFrom("TextPipeExample");
        Console.WriteLine("version: " + app.version());

        FilterWindow window = app.newWindow();
        // Kept in variables so that the same delegate instances can be removed at the end; a new
        // lambda would not match, and -= would remove nothing.
        IFilterWindowEvents_onSavedEventHandler saved = name => Console.WriteLine("event onSaved: " + name);
        IFilterWindowEvents_onFileProgressEventHandler fileProgress = percent => Console.WriteLine("event onFileProgress: " + percent + "%");
        IFilterWindowEvents_onTaskProgressEventHandler taskProgress = percent => Console.WriteLine("event onTaskProgress: " + percent + "%");
        window.onSaved += saved;
        window.onFileProgress += fileProgress;
        window.onTaskProgress += taskProgress;

        // Walks the pairs from index 1 in steps of two: with five arguments the filters are
        // args[1] replaced by args[2], then args[3] replaced by args[4], added in that order.
        for (int i = 1; i < args.Length; i += 2)
            Console.WriteLine("addReplaceFilter(" + args[i] + ", " + args[i + 1] + "): filter " + window.addReplaceFilter(args[i], args[i + 1], 0));
        window.addFile(args[0]);
        bool done = window.execute();
        Console.WriteLine("execute " + args[0] + ": " + (done ? "done" : "failed: " + window.lastError()));
        Console.WriteLine("processString(" + args[1] + "): " + window.processString(args[1]));

        string filterFile = Path.Combine(Path.GetTempPath(), "TextPipeExample.filter");
        window.saveFilter(filterFile);
        Console.WriteLine("findWindow(" + filterFile + "): " + (app.findWindow(filterFile) == window ? "this window" : "not found"));

        // A separate COM object from the application, created the same way.
        var script = (TPscriptInterfaceClass)EngineStandIn.CreateInstance(typeof(TPscriptInterfaceClass));
        script.setGlobalVar("input", args[0]);
        Console.WriteLine("getGlobalVar(input): " + script.getGlobalVar("input"));
        script.logInfo("the example is done with " + args[0]);

        window.onSaved -= saved;
        window.onFileProgress -= fileProgress;
        window.onTaskProgress -= taskProgress;
        app.quit();
        return done ? 0 : 1;
    }
}
