// Stand-in for Rendario.Logging.Log (Rendario's logging library, not available here):
// hands each message as one log entry on to Enterprise Library's Logger.
using System;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Rendario.Logging
{
    public static class Log
    {
        public static void Write(string message, LogSeverity severity, string category, string originator)
        {
            Write(message, (TraceEventType)severity, category, originator);
        }

        public static void WriteException(string message, string category, string originator, Exception exception)
        {
            Write(String.Format("{0} {1}: {2}", message, exception.GetType(), exception.Message), TraceEventType.Error, category, originator);
        }

        private static void Write(string message, TraceEventType severity, string category, string originator)
        {
            LogEntry logEntry = new LogEntry { Message = message, Severity = severity, Originator = originator };
            logEntry.Categories.Add(category);
            Logger.Write(logEntry);
        }
    }
}
