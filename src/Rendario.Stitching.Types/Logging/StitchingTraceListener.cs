using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;

namespace Rendario.Stitching.Types.Logging
{
    /// <summary>
    /// TraceListener embedding the logging functionality of EnterpriseLibrary into
    /// an additional custom listener again embedding the Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners.RollingFlatFileTraceListener.
    /// The reason for this: Stitching logging doesn't start before project open, while
    /// RollingFlatFileTraceListener starts directly, making the directory fixed before
    /// project location is known. The embedded TraceListener doesn't exist until ProjectEvents.ProjectStart
    /// event happens. Configurable separately from norm EnterpriseLibrary traceListener setting.
    /// </summary>
    [ConfigurationElementTypeAttribute(typeof(CustomTraceListenerData))]
    public class StitchingTraceListener : CustomTraceListener
    {
        /// <summary>
        /// Named entry in extended properties of log entry message, containing the name of the project dir, that
        ///444ID_YYYY-MM-DD_HH.MM.SS.
        /// 
        /// Reason for this is that Log files must be named after the directory, as the project location is not known
        /// until image is opened. Until then, the log entries with Severity start is saved in a static intermediate list,
        /// and then used in filename.
        /// </summary>
        public const string ProjectPathKey = "ProjectPathKey";

        /// <summary>
        /// Additional spec for filename of log. Can be set with config value of logSpec from app config. 
        /// Useful when testing changes.
        /// </summary>
        public const string LogNameKey = "LogSpecKey";

        /// <summary>
        /// Category with certain entries making up the target directory for the log.
        /// </summary>
        public const string EventCategory = "ProjectEvents";

        /// <summary>
        /// Base filename of stitching log
        /// </summary>
        private const string StitchingLogFilename = @"StitchLogs\Stitching{0}Log{1}.log";

        /// <summary>
        /// Default directory for stitch log files, if project location is unknown.
        /// </summary>
        private const string DefaultLogPath = @"RENDARIO\Log\";
        
        /// <summary>
        /// Counts the traces written since the last purge; the log files are purged whenever it is 0.
        /// </summary>
        private static int traceCounter = 0;

        /// <summary>
        /// When ProjectEvents.ProjectStart received, initialize an instance of RollingFlatFileTraceListener,
        /// saving it here. After ProjectEvents.ProjectStop received, close.
        /// </summary>
        private static RollingFlatFileTraceListener trace;

        /// <summary>
        /// The purger to go over with every trace.
        /// </summary>
        private static RollingFlatFilePurger purger;

        /// <summary>
        /// Object to lock traceCounter and embedded RollingFlatFileTraceListener
        /// </summary>
        private static object traceLock = new Object();

        /// <summary>
        /// The resulting path, as received by ReportStitchingtStart and used in StitchingTraceListener.
        /// </summary>
        private static String logFilePath = null;

        /// <summary>
        /// Used for postfixing "_t" to "-12345_2012_09_21_17.55.45, because uniqueness can't be assured otherwise.
        /// </summary>
        private static String logNameSpec = "";

        /// <summary>
        /// RollingFlatFileTraceListener.Write not implemented, but called by CustomTraceListener.TraceData. Therefore overridden here.
        /// </summary>
        /// <param name="message"></param>
        public override void Write(string message)
        {
            WriteLine(message);
        }

        /// <summary>
        /// RollingFlatFileTraceListener.WriteLine not implemented, but called by CustomTraceListener.TraceData. Don't use this method,
        /// but RollingFlatFileTraceListener.TraceData or WriteLine.
        /// </summary>
        /// <param name="message"></param>
        public override void WriteLine(string message)
        {
            throw new InvalidOperationException(@"Don't use StitchingTraceListener.WriteLine. Embedded RollingFlatFileTraceListener.WriteLine doesn't do rolling.");
        }

        /// <summary>
        /// All file state is static, so every configured instance shares one open file. Only
        /// Enterprise Library LogEntry data is handled and other data is ignored. A Start entry in
        /// ProjectEvents with a project path reopens the file, a Stop entry there closes it, and
        /// anything else is written to the current file, or dropped when none is open.
        /// </summary>
        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
        {
             // Log entries received must be re-routed after caching a Start message containing informations about filename. 

            Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry logEntry = data as Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry;
            if (logEntry != null)
            {
                if (logEntry.Severity == TraceEventType.Start && logEntry.Categories.Contains(EventCategory) && logEntry.ExtendedProperties.ContainsKey(ProjectPathKey))
                {
                    string projPath = logEntry.ExtendedProperties[ProjectPathKey] as String;
                    if (projPath != null)
                    {
                        if (logEntry.ExtendedProperties.ContainsKey(LogNameKey))
                        {
                            // A null spec, as sent by ChangeLogLocation, keeps the previous spec,
                            // so moving the log keeps the file name pattern.
                            logNameSpec = logEntry.ExtendedProperties[LogNameKey] as String ?? logNameSpec;
                        }

                        // Monitor is reentrant, so CloseLog and TraceDataInternal can take
                        // traceLock again while it is held here.
                        var lockTaken = false;
                        try
                        {
                            Monitor.Enter(traceLock, ref lockTaken);
                            // The old file is closed before the new one opens. If an attribute
                            // below fails to parse, no file stays open and entries are dropped
                            // until the next Start.
                            CloseLog();

                            // Attributes come from the listener configuration. Int32.Parse and
                            // Enum.Parse throw on bad values, and enum names match ignoring case.
                            // The defaults are no size roll, Increment, no interval roll and one
                            // archived file.
                            int rollSizeKB = 0;
                            if (Attributes.ContainsKey("rollSizeKB"))
                            {
                                rollSizeKB = System.Int32.Parse(Attributes["rollSizeKB"]);
                            }

                            string timeStampPattern = null;
                            if (Attributes.ContainsKey("timeStampPattern"))
                            {
                                timeStampPattern = Attributes["timeStampPattern"];
                            }

                            RollFileExistsBehavior rollFileExistsBehavior = RollFileExistsBehavior.Increment;
                            if (Attributes.ContainsKey("rollFileExistsBehavior"))
                            {
                                rollFileExistsBehavior = (RollFileExistsBehavior)Enum.Parse(typeof(RollFileExistsBehavior), Attributes["rollFileExistsBehavior"], true);
                            }

                            var rollInterval = RollInterval.None;
                            if (Attributes.ContainsKey("rollInterval"))
                            {
                                rollInterval = (RollInterval)Enum.Parse(typeof(RollInterval), Attributes["rollInterval"], true);
                            }

                            string header = "";
                            if (Attributes.ContainsKey("header"))
                            {
                                header = Attributes["header"];
                            }

                            string footer = "";
                            if (Attributes.ContainsKey("footer"))
                            {
                                footer = Attributes["footer"];
                            }

                            int maxArchivedFiles = 1;
                            if (Attributes.ContainsKey("maxArchivedFiles"))
                            {
                                maxArchivedFiles = System.Int32.Parse(Attributes["maxArchivedFiles"]);
                            }

                            // Relative to projPath. With spec "A" the first name is
                            // StitchLogs\StitchingALog.log, and later ones are
                            // StitchingALog_1.log, StitchingALog_2.log.
                            string path = Path.Combine(projPath, String.Format(StitchingLogFilename, logNameSpec, ""));

                            string nextPathIncrement = path;
                            int seqNumber = 0;

                            // Ends with path on the last existing file and seqNumber on the first
                            // unused suffix. With the plain name and _1 present, path is _1 and
                            // seqNumber is 2.
                            while (File.Exists(nextPathIncrement))
                            {
                                path = nextPathIncrement;
                                nextPathIncrement = Path.Combine(projPath, String.Format(StitchingLogFilename, logNameSpec, "_" + ++seqNumber));
                            }

                            // The last existing file is reused unless another handle blocks it;
                            // then the first unused name (_2 in that example) is taken. With no
                            // file present, path is the plain name, which does not count as
                            // locked.
                            if (IsFileLocked(path))
                            {
                                path = Path.Combine(projPath, String.Format(StitchingLogFilename, logNameSpec, "_" + seqNumber));
                            }

                            FileInfo pathInfo = new FileInfo(path);
                            trace = new RollingFlatFileTraceListener(pathInfo.FullName, header, footer, Formatter, rollSizeKB, timeStampPattern, rollFileExistsBehavior, rollInterval);

                            // Resetting the counter makes the first entry in the new file trigger
                            // a purge.
                            traceCounter = 0;
                            purger = new RollingFlatFilePurger(pathInfo.DirectoryName, pathInfo.Name, maxArchivedFiles);
                        }
                        finally
                        {
                            if (lockTaken)
                            {
                                Monitor.Exit(traceLock);
                            }
                        }
                    }

                    // The Start entry itself is written to the file just opened. With a null path
                    // it goes to whatever file is open.
                    TraceDataInternal(eventCache, source, eventType, id, data, false);
                }
                else if (logEntry.Severity == TraceEventType.Stop && logEntry.Categories.Contains(EventCategory))
                {
                    // The Stop entry itself is not written; CloseLog writes its own closing entry.
                    CloseLog();
                }
                else
                {
                    TraceDataInternal(eventCache, source, eventType, id, data, false);
                }
            }
        }

        /// <summary>
        /// Forward log data to RollingFlatFileTraceListener
        /// </summary>
        /// <param name="eventCache"></param>
        /// <param name="source"></param>
        /// <param name="eventType"></param>
        /// <param name="id"></param>
        /// <param name="data"></param>
        private void TraceDataInternal(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data, bool forcePurge)
        {
            var lockTaken = false;
            try
            {
                Monitor.Enter(traceLock, ref lockTaken);

                if (trace != null)
                {
                    // Flushing after every entry keeps the file current if the process ends before
                    // CloseLog.
                    trace.TraceData(eventCache, source, eventType, id, data);
                    trace.Flush();

                    // Only fast file purging, until roll interval.
                    if (traceCounter == 0 || forcePurge)
                    {
                        // A forced purge also restarts the 128-entry count.
                        traceCounter = 0;

                        if (purger != null)
                        {
                            purger.Purge();
                        }
                    }
                    // Purges on the first entry and then every 128th. Entry 1 purges and entries 2
                    // to 128 do not; the 128th wraps the counter to 0, so entry 129 purges.
                    ++traceCounter;
                    if (traceCounter >= 128)
                    {
                        traceCounter = 0;
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(traceLock);
                }
            }
        }

        /// <summary>
        /// Close RollingFlatFileTraceListener and set null, so a new instance can be
        /// created during a new project session.
        /// </summary>
        private void CloseLog()
        {
            var lockTaken = false;
            try
            {
                Monitor.Enter(traceLock, ref lockTaken);

                if (trace != null)
                {
                    Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry logEntry = new Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry { Message = "Closing Stitching Log.", Severity = TraceEventType.Stop };
                    logEntry.Categories.Add(EventCategory);

                    // Goes straight to TraceDataInternal rather than TraceData, so the Stop entry
                    // does not recurse into CloseLog. The forced purge trims archives to
                    // maxArchivedFiles on every close, whatever the counter holds.
                    TraceDataInternal(null, null, logEntry.Severity, 0, logEntry, true); // force purge to maxArchivedFiles
                    trace.Flush();
                    trace.Close();
                    trace.Dispose();
                    // With trace null, TraceDataInternal drops entries until the next Start. The
                    // purger is dropped too.
                    trace = null;
                }
                if (purger != null)
                {
                    purger = null;
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(traceLock);
                }
            }
        }

        /// <summary>
        /// Tries to open the file to see whether another handle blocks it. A missing file or any
        /// other error returns false.
        /// </summary>
        private bool IsFileLocked(String path)
        {
            try
            {
                using (System.IO.FileStream stream = new System.IO.FileStream(path, System.IO.FileMode.Open))
                {
                }
            }
            catch (Exception ex)
            {
                // The low 16 bits of the HRESULT hold the Win32 error code, and only 32 and 33
                // count as locked.
                var errorCode = Marshal.GetHRForException(ex) & 0x0000FFFF;
                return (errorCode == 32 || errorCode == 33);
            }
            return false;
        }

        /// <summary>
        /// Convenience method for changing the log location in a unified manner.
        /// </summary>
        /// <param name="logPath"></param>
        public static void ChangeLogLocation(String logPath)
        {
            // Null or empty throws here, whereas ReportStitchingtStart falls back to the default
            // path.
            if (String.IsNullOrEmpty(logPath))
            {
                throw new ArgumentException("Path must be valid", "logPath");
            }

            // Trailing separators are trimmed and case is ignored, so "Proj\" and "proj" are the
            // same location and do not reopen the file. The first call always reports, because
            // logFilePath starts null.
            String normalizedPath = logPath.TrimEnd('\\','/');

            if (String.Compare(logFilePath, normalizedPath, StringComparison.OrdinalIgnoreCase) != 0)
            {
                ReportStitchingtStart(normalizedPath, null);
            }
        }

        /// <summary>
        /// Call from Subscribing stitching application for logging to directory containing project, before StitchLogging.StartSession
        /// after StitchLogging.StopSession or at end of application.
        /// 
        /// The directory path is saved in static member of StitchingTraceListener instance that is in app logging configuration. It is used then
        /// in TraceData
        /// </summary>
        /// <param name="logPath">Location of file, if null or empty the default of %ProgramFiles%\FEI\Log will be used.</param>
        public static void ReportStitchingtStart(string logPath, String logNameSpec)
        {
            // logFilePath is updated before the entry is written, so ChangeLogLocation compares
            // against the latest request even when no StitchingTraceListener receives the entry.
            if (String.IsNullOrEmpty(logPath))
            {
                logFilePath = GetDefaultLogPath();
            }
            else
            {
                logFilePath = logPath.TrimEnd('\\', '/');
            }

            // The listener acts only on a Start entry in EventCategory carrying ProjectPathKey.
            // LogNameKey may hold null.
            Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry logEntry = new Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry { Severity = TraceEventType.Start, ExtendedProperties = new Dictionary<string, object>(2) {{ProjectPathKey, logFilePath}, {LogNameKey, logNameSpec}}};
            logEntry.Categories.Add(EventCategory);

            // The logging configuration decides whether this entry reaches TraceData.
            Logger.Write(logEntry);
        }

        /// <summary>
        /// Get the default path for log files if project location is not known yet.
        /// </summary>
        /// <returns></returns>
        private static string GetDefaultLogPath()
        {
            // Program Files folder combined with DefaultLogPath, used when no path is given.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), DefaultLogPath);
        }

        /// <summary>
        /// Call from Subscribing stitching application for logging to directory containing project, before StitchLogging.StartSession
        /// after StitchLogging.StopSession or at end of application.
        /// 
        /// The directory path is saved in static member of StitchingTraceListener instance that is in app logging configuration. It is used then
        /// in TraceData
        /// </summary>
        public static void ReportStitchingStop()
        {
            // Carries no path; TraceData closes the file on any Stop entry in EventCategory.
            Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry logEntry = new Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry { Severity = TraceEventType.Stop };
            logEntry.Categories.Add(EventCategory);

            Logger.Write(logEntry);
        }
    }
}
