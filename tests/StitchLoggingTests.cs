/*
 * Checks how StitchLogging hands entries to attached text loggers: a stream logger, a file logger
 * and a debug logger must all write the same session, method and exception lines, and only between
 * StartSession and StopSession unless Enabled is set. Debug output is captured by a
 * TextWriterTraceListener added to the process-wide Debug.Listeners, so Dispose removes it again,
 * and StitchLogging.Reset on both sides keeps loggers from leaking between tests.
 */
using System;
using System.Diagnostics;
using System.IO;
using Rendario.Stitching.Types.Logging;
using Xunit;

namespace Rendario.Stitching.Types.Tests
{
    [Collection("Stitch logging")]
    public class StitchLoggingTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly StringWriter debugOutput = new StringWriter();
        private readonly TextWriterTraceListener debugListener;

        public StitchLoggingTests()
        {
            Directory.CreateDirectory(folder);
            StitchLogging.Reset();
            debugListener = new TextWriterTraceListener(debugOutput);
            Debug.Listeners.Add(debugListener);
        }

        public void Dispose()
        {
            Debug.Listeners.Remove(debugListener);
            StitchLogging.Reset();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void LogStitchingActivityToAttachedLoggers()
        {
            StringWriter writer = new StringWriter();
            TextStreamStitchLogger streamLogger = new TextStreamStitchLogger(writer);
            string fileName = Path.Combine(folder, "stitch.log");
            TextFileStitchLogger fileLogger = new TextFileStitchLogger(fileName, false);
            StitchLogging.Attach(streamLogger);
            StitchLogging.Attach(fileLogger);
            StitchLogging.Attach(new DebugStitchLogger());
            // "Text File StitchLogger" is the file logger's name when none is set; Detach below
            // uses it, and "Debug Stitch Logger" for the debug logger, the same way.
            Assert.Same(fileLogger, StitchLogging.FindLoggerByName("Text File StitchLogger"));

            // No session has started and Enabled is unset, so this entry, like the one after
            // StopSession, must not appear.
            StitchLogging.LogInfo(this, "Before", "not logged");
            StitchLogging.StartSession(new SessionLogEntry(this, "Run", "session one"));
            StitchLogging.LogInfo(this, "Align", "aligning");
            // Arguments are written comma-separated: the tile as Tile[0,0], null as (null) and 3
            // as itself.
            StitchLogging.LogMethod(this, "StitchTile", new TileSet(1, 1).AddNewTile(0, 0), null, 3);
            // The exception details give the outer message with the inner one in parentheses,
            // "outer(inner)".
            StitchLogging.LogException(this, "Blend", new InvalidOperationException("outer", new Exception("inner")), "while blending");
            StitchLogging.StopSession(true);
            StitchLogging.LogInfo(this, "After", "not logged");

            string text = writer.ToString();
            Assert.Contains("New logging session on", text);
            Assert.Contains("session one", text);
            Assert.Contains("StitchLoggingTests.Align: aligning", text);
            Assert.Contains("StitchLoggingTests.StitchTile(Tile[0,0],(null),3)", text);
            Assert.Contains("EXCEPTION: System.InvalidOperationException caught in StitchLoggingTests.Blend;  Info: while blending;  Exception Details: outer(inner)", text);
            Assert.Contains("End of logging session.", text);
            Assert.DoesNotContain("not logged", text);
            // Both text loggers share one format, so the file holds exactly what the stream logger
            // wrote.
            Assert.Equal(text, File.ReadAllText(fileName));
            Assert.Contains("StitchLoggingTests.Align: aligning", debugOutput.ToString());
            // The stream logger wrote entries without Enabled being set, so it was enabled while
            // the session ran; after StopSession(true) the test expects it disabled.
            Assert.False(streamLogger.Enabled);

            StitchLogging.Detach(streamLogger);
            StitchLogging.Detach("Text File StitchLogger");
            StitchLogging.Detach("Debug Stitch Logger");
            Assert.Empty(StitchLogging.Listeners);
            // CombineArguments puts the first argument ahead of the rest in one array, keeping
            // null in place.
            Assert.Equal(new object[] { null, 3, "x" }, LogEntry.CombineArguments(null, 3, "x"));
        }

        [Fact]
        public void AttachRefusesNoLoggerTheSameLoggerAndASecondOfOneName()
        {
            TextStreamStitchLogger logger = new TextStreamStitchLogger(new StringWriter());
            StitchLogging.Attach(logger);

            Assert.Throws<ArgumentNullException>(() => StitchLogging.Attach(null));
            Assert.Throws<ArgumentException>(() => StitchLogging.Attach(logger));
            // A second logger of the same type carries the same default name, and a second logger
            // of one name is refused just like the same instance; only the first stays attached.
            Assert.Throws<ArgumentException>(() => StitchLogging.Attach(new TextStreamStitchLogger(new StringWriter())));
            Assert.Single(StitchLogging.Listeners);
            Assert.Null(StitchLogging.FindLoggerByName("missing"));
        }

        [Fact]
        public void AFailingLoggerIsReportedToTheDebugOutputAndTheOthersGoOn()
        {
            StringWriter closed = new StringWriter();
            // Writing to a disposed StringWriter throws ObjectDisposedException, so this logger
            // fails on every entry.
            closed.Dispose();
            StitchLogging.Attach(new TextStreamStitchLogger(closed) { Name = "broken" });
            StringWriter writer = new StringWriter();
            StitchLogging.Attach(new TextStreamStitchLogger(writer) { Name = "working" });
            StitchLogging.Enabled = true;

            StitchLogging.LogInfo(this, "Align", "aligning");

            // The failure is reported by logger name on the debug output, and the logger attached
            // after the broken one still receives the entry.
            Assert.Contains("Could not log info to listener broken", debugOutput.ToString());
            Assert.Contains("aligning", writer.ToString());
        }

        [Fact]
        public void FiltersAndDisabledLoggersKeepEntriesOut()
        {
            StringWriter exceptionsOnly = new StringWriter();
            // LogExceptions lets only exception entries through, even one logged with null info.
            StitchLogging.Attach(new TextStreamStitchLogger(exceptionsOnly) { Filter = TextBasedStitchLogger.FilterType.LogExceptions });
            StringWriter disabled = new StringWriter();
            StitchLogging.Attach(new TextStreamStitchLogger(disabled) { Name = "disabled", Enabled = false });
            StitchLogging.Enabled = true;

            StitchLogging.LogInfo(this, "Align", "aligning");
            StitchLogging.LogMethod(this, "Blend");
            StitchLogging.LogException(this, "Save", new IOException("disk full"), null);

            Assert.DoesNotContain("aligning", exceptionsOnly.ToString());
            Assert.DoesNotContain("Blend", exceptionsOnly.ToString());
            Assert.Contains("disk full", exceptionsOnly.ToString());
            // A logger with Enabled false writes nothing at all.
            Assert.Equal("", disabled.ToString());
        }

        [Fact]
        public void ATextFileLoggerAppendsOrStartsAnew()
        {
            string fileName = Path.Combine(folder, "stitch.log");
            File.WriteAllText(fileName, "earlier\n");
            StitchLogging.Enabled = true;

            // The using block disposes the logger before the file is read back.
            using (TextFileStitchLogger appending = new TextFileStitchLogger(fileName, true))
            {
                StitchLogging.Attach(appending);
                StitchLogging.LogInfo(this, "Align", "appended");
            }
            Assert.StartsWith("earlier", File.ReadAllText(fileName));
            Assert.Contains("appended", File.ReadAllText(fileName));

            // Reset detaches the first file logger, whose default name would make Attach refuse
            // the second, and Enabled is set again after it.
            StitchLogging.Reset();
            StitchLogging.Enabled = true;
            using (TextFileStitchLogger overwriting = new TextFileStitchLogger(fileName, false))
            {
                StitchLogging.Attach(overwriting);
                StitchLogging.LogInfo(this, "Align", "anew");
            }
            Assert.DoesNotContain("earlier", File.ReadAllText(fileName));
            Assert.Contains("anew", File.ReadAllText(fileName));
        }
    }
}
