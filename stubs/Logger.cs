// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging.Logger (Enterprise Library 6, not served here):
// hands each entry to the registered trace listeners. TraceListeners stands for Enterprise Library's configuration.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public static class Logger
    {
        public static IList<TraceListener> TraceListeners { get; } = new List<TraceListener>();

        public static void Write(LogEntry logEntry)
        {
            foreach (TraceListener listener in TraceListeners.ToArray())
            {
                listener.TraceData(new TraceEventCache(), string.Join(", ", logEntry.Categories), logEntry.Severity, 0, logEntry);
            }
        }
    }
}
