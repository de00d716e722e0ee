// Stand-in for Rendario.Logging.LogSeverity (Rendario's logging library, not available here):
// each severity is the Enterprise Library event type that it is written as.
using System.Diagnostics;

namespace Rendario.Logging
{
    public enum LogSeverity
    {
        Debug = TraceEventType.Verbose
    }
}
