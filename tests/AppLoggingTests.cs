/*
 * Checks that stitching activity reaches the application log: RecordingTraceListener captures each
 * entry Logger hands to its listeners, and StitchingTraceListener writes a rolling log file under
 * the project folder given to ReportStitchingtStart. StitchLogging and Logger.TraceListeners are
 * static, so each test resets and clears them both on entry and on exit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Rendario.Stitching.Types.Logging;
using Xunit;
using AppLogEntry = Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry;

namespace Rendario.Stitching.Types.Tests
{
    /// <summary>
    /// Sharing this collection with StitchLoggingTests stops xUnit from running the two classes in
    /// parallel over the same static StitchLogging state.
    /// </summary>
    [Collection("Stitch logging")]
    public class AppLoggingTests : IDisposable
    {
        /// <summary>
        /// Relative to the project folder; the file tests read it back under each folder they log
        /// to.
        /// </summary>
        private const string LiveLog = @"StitchLogs\StitchingTestLog.log";
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        private class RecordingTraceListener : TraceListener
        {
            public readonly List<AppLogEntry> Entries = new List<AppLogEntry>();

            /// <summary>
            /// Logger passes its LogEntry as data, so the cast recovers the message, categories,
            /// originator and severity checked below.
            /// </summary>
            public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
            {
                Entries.Add((AppLogEntry)data);
            }

            public override void Write(string message) { }

            public override void WriteLine(string message) { }
        }

        public AppLoggingTests()
        {
            Directory.CreateDirectory(folder);
            StitchLogging.Reset();
            Logger.TraceListeners.Clear();
        }

        public void Dispose()
        {
            // Ends any run a test started while its listener and folder still exist, before they
            // are cleared and deleted.
            StitchLogging.ReportStitchingStop();
            Logger.TraceListeners.Clear();
            StitchLogging.Reset();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ForwardStitchingActivityToTheApplicationLog()
        {
            RecordingTraceListener recorder = new RecordingTraceListener();
            Logger.TraceListeners.Add(recorder);
            AppCommonStitchLogger common = new AppCommonStitchLogger { Enabled = true };
            StitchLogging.Attach(common);
            StitchLogging.Attach(new AppStitchLogger("Alignment") { Enabled = true, Name = "alignment" });

            StitchLogging.StartSession(new SessionLogEntry(this, "Run", "run one"));
            StitchLogging.LogMethod(this, "Align", 2);
            // Set after LogMethod, so the common logger lets the method entry through but not the
            // next info entry: the Stitching list lacks "Align: aligning", while the Alignment
            // list has it.
            common.EnableExceptionsOnlyFilter = true;
            StitchLogging.LogInfo(this, "Align", "aligning");
            StitchLogging.LogException(this, "Save", new IOException("disk full"), "while saving");
            StitchLogging.StopSession(false);

            // Log.WriteException builds each exception line as "{0} {1}: {2}": the message
            // "Exception caught in Save;while saving", the type System.IO.IOException and "disk
            // full". The closing entry still passes the exceptions-only filter.
            Assert.Equal(new[]
                {
                    "StitchLogging.StartSession run one",
                    "AppLoggingTests.Align(2)",
                    "Exception caught in Save;while saving System.IO.IOException: disk full",
                    "Ending logging for stitching component"
                },
                recorder.Entries.Where(entry => entry.Categories.Contains("Stitching")).Select(entry => entry.Message).ToArray());
            Assert.Equal(new[]
                {
                    "StitchLogging.StartSession run one",
                    "AppLoggingTests.Align(2)",
                    "Align: aligning",
                    "Exception caught in Save;while saving System.IO.IOException: disk full",
                    "Ending logging for stitching component"
                },
                recorder.Entries.Where(entry => entry.Categories.Contains("Alignment")).Select(entry => entry.Message).ToArray());
            Assert.Equal(ToString(), recorder.Entries[0].Originator);
            // The session start is written as LogSeverity.Debug, which is TraceEventType.Verbose;
            // the two Error entries are the one exception, seen once by each logger.
            Assert.Equal(TraceEventType.Verbose, recorder.Entries[0].Severity);
            Assert.Equal(2, recorder.Entries.Count(entry => entry.Severity == TraceEventType.Error));
        }

        /// <summary>
        /// Settings reach the listener as string Attributes; the first file test looks for the
        /// header "----" in its log.
        /// </summary>
        private static StitchingTraceListener RegisterTraceListener(string rollSizeKB, string maxArchivedFiles)
        {
            StitchingTraceListener listener = new StitchingTraceListener();
            listener.Attributes["rollSizeKB"] = rollSizeKB;
            listener.Attributes["maxArchivedFiles"] = maxArchivedFiles;
            listener.Attributes["header"] = "----";
            Logger.TraceListeners.Add(listener);
            StitchLogging.Attach(new AppCommonStitchLogger { Enabled = true });
            return listener;
        }

        [Fact]
        public void KeepARollingStitchLogInTheProjectFolder()
        {
            RegisterTraceListener("0", "1");
            string otherFolder = Path.Combine(folder, "other");
            Directory.CreateDirectory(otherFolder);

            StitchLogging.ReportStitchingtStart(folder, "Test");
            StitchLogging.StartSession();
            StitchLogging.LogInfo(this, "Align", "aligning");
            // The first file must end with "Closing Stitching Log." and hold no later entry; the
            // same relative log path is expected under the new folder.
            StitchLogging.ChangeLogLocation(otherFolder + "/");
            StitchLogging.LogInfo(this, "Blend", "blending");
            StitchLogging.StopSession(false);
            StitchLogging.ReportStitchingStop();

            string first = File.ReadAllText(Path.Combine(folder, LiveLog));
            string second = File.ReadAllText(Path.Combine(otherFolder, LiveLog));
            Assert.Contains("----", first);
            Assert.Contains("Align: aligning", first);
            Assert.DoesNotContain("blending", first);
            Assert.Contains("Closing Stitching Log.", first);
            Assert.Contains("Blend: blending", second);
            Assert.Contains("Ending logging for stitching component", second);
            Assert.EndsWith("Closing Stitching Log." + Environment.NewLine, second);
        }

        [Fact]
        public void ALogPastItsRollSizeIsArchivedAndOnlyTheNewestArchivesAreKept()
        {
            RegisterTraceListener("1", "2");
            StitchLogging.ReportStitchingtStart(folder, "Test");
            StitchLogging.Enabled = true;

            // Thirty entries of over 200 characters make more than 6000 characters against a 1 KB
            // roll size, so the file rolls several times and only two archives may stay.
            for (int i = 0; i < 30; i++)
            {
                StitchLogging.LogInfo(this, "Align", "entry " + i + new string('.', 200));
            }
            StitchLogging.ReportStitchingStop();

            string[] archives = new DirectoryInfo(folder).GetFiles(@"StitchLogs\StitchingTestLog.*")
                .Select(file => file.Name).Where(name => name != LiveLog).ToArray();
            Assert.Equal(2, archives.Length);
            string live = File.ReadAllText(Path.Combine(folder, LiveLog));
            // Staying under 2048 characters shows the live file was rolled rather than left
            // holding all thirty entries.
            Assert.True(live.Length < 2048);
            Assert.Contains("entry 29", live);
            Assert.Contains("Closing Stitching Log.", live);
        }

        [Fact]
        public void ChangeLogLocationRefusesAnEmptyPath()
        {
            Assert.Throws<ArgumentException>(() => StitchLogging.ChangeLogLocation(""));
        }
    }
}
