// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry (Enterprise Library 6, not served here):
// one entry of the application log.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogEntry
    {
        public LogEntry()
        {
            // This stub stamps local time; Enterprise Library's LogEntry sets its time stamp in
            // UTC.
            TimeStamp = DateTime.Now;
            Severity = TraceEventType.Information;
            Categories = new List<string>();
            ExtendedProperties = new Dictionary<string, object>();
        }

        public DateTime TimeStamp { get; private set; }

        public string Message { get; set; }

        public TraceEventType Severity { get; set; }

        public ICollection<string> Categories { get; private set; }

        public IDictionary<string, object> ExtendedProperties { get; set; }

        public string Originator { get; set; }

        public override string ToString()
        {
            return String.Format("{0:yyyy-MM-dd HH:mm:ss.fff}\t{1}\t{2}\t{3}\t{4}",
                TimeStamp, Severity, String.Join(", ", Categories), Originator, Message);
        }
    }
}
