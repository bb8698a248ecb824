/*
 * Checks how += and -= on a window's onSaved, onFileProgress and onTaskProgress decide which
 * handlers run. Each test gets a window from a fresh ApplicationClass and two empty temporary
 * files, fires events by saving the filter to one file or by running execute on the other, and
 * records every handler call as a line in calls, whose order and count are then compared. Dispose
 * deletes both files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TextPipeEngine;
using TextPipeEngine.StandIn;
using Xunit;

namespace TextPipeEngine.Tests
{
    /// <summary>
    /// The subscription rules of the window events, through += and -= on a window from newWindow,
    /// which hands them to the project's event provider and sink helpers.
    /// </summary>
    public class WindowEventTests : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates the file, so the input file exists for execute and the filter
        /// file for saveFilter.
        /// </summary>
        readonly string filterFile = Path.GetTempFileName();
        readonly string inputFile = Path.GetTempFileName();
        readonly FilterWindow window = ((ApplicationClass)EngineStandIn.CreateInstance(typeof(ApplicationClass))).newWindow();
        readonly List<string> calls = new List<string>();

        public void Dispose()
        {
            File.Delete(filterFile);
            File.Delete(inputFile);
        }

        /// <summary>
        /// Each call builds a new delegate with its own captured name, so two calls give handlers
        /// that are not equal even with the same label.
        /// </summary>
        IFilterWindowEvents_onSavedEventHandler Saved(string name) => newName => calls.Add(name + " saved " + Path.GetFileName(newName));

        void Save() => window.saveFilter(filterFile);

        [Fact]
        public void EachHandlerGetsTheEventsOfItsKindOnly()
        {
            window.onSaved += Saved("A");
            window.onFileProgress += percent => calls.Add("file " + percent);
            window.onTaskProgress += percent => calls.Add("task " + percent);
            Save();
            // The same file is added twice so there are two files: task progress is expected at 50
            // after the first, 1 of 2, and at 100 after the second, with file progress reaching
            // 100 for each.
            window.addFile(inputFile);
            window.addFile(inputFile);
            window.execute();
            Assert.Equal(new[] { "A saved " + Path.GetFileName(filterFile), "file 100", "task 50", "file 100", "task 100" }, calls);
        }

        [Fact]
        public void AHandlerAddedTwiceIsCalledTwiceAndNeedsTwoRemovals()
        {
            IFilterWindowEvents_onSavedEventHandler handler = Saved("A");
            window.onSaved += handler;
            // The same delegate subscribed twice runs twice per save; each -= removes one
            // subscription, so the count goes 2, 3, then stays 3.
            window.onSaved += handler;
            Save();
            Assert.Equal(2, calls.Count);
            window.onSaved -= handler;
            Save();
            Assert.Equal(3, calls.Count);
            window.onSaved -= handler;
            Save();
            Assert.Equal(3, calls.Count);
        }

        [Fact]
        public void RemovingOneHandlerKeepsTheOthersAndTheLastOneReleasesTheConnection()
        {
            IFilterWindowEvents_onSavedEventHandler a = Saved("A"), b = Saved("B");
            IFilterWindowEvents_onTaskProgressEventHandler progress = percent => calls.Add("task");
            window.onSaved += a;
            window.onSaved += b;
            window.onTaskProgress += progress;
            // Removing a leaves b; removing the last handlers of both kinds ends all calls, and
            // adding a again afterwards must still deliver events.
            window.onSaved -= a;
            Save();
            Assert.Equal(new[] { "B saved " + Path.GetFileName(filterFile) }, calls);

            window.onSaved -= b;
            window.onTaskProgress -= progress;
            Save();
            Assert.Single(calls);
            window.onSaved += a;
            Save();
            Assert.Equal("A saved " + Path.GetFileName(filterFile), calls[1]);
            Assert.Equal(2, calls.Count);
        }

        [Fact]
        public void RemovingAHandlerNeverAddedChangesNothing()
        {
            // Saved("B") is a new delegate each time, so both removals match nothing and must
            // neither affect A nor throw; the same holds for the fresh lambda on onFileProgress.
            window.onSaved -= Saved("B");
            window.onSaved += Saved("A");
            window.onSaved -= Saved("B");
            window.onFileProgress -= percent => calls.Add("never");
            Save();
            Assert.Equal(new[] { "A saved " + Path.GetFileName(filterFile) }, calls);
        }

        [Fact]
        public void ClosingTheWindowDetachesEveryHandler()
        {
            window.onSaved += Saved("A");
            window.onSaved += Saved("B");
            // Saving still works after close, but no handler may run.
            window.close();
            Save();
            Assert.Empty(calls);
        }
    }
}
