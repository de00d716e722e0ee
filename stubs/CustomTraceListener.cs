// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners.CustomTraceListener
// (Enterprise Library 6, not served here): a trace listener with a formatter; its settings are TraceListener's Attributes.
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners
{
    public abstract class CustomTraceListener : TraceListener
    {
        public ILogFormatter Formatter { get; set; }
    }
}
