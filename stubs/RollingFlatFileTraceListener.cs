// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners.RollingFlatFileTraceListener
// (Enterprise Library 6, not served here): appends entries to a file, which it first moves to an archive
// beside it when the file has reached its roll size or its roll interval has passed.
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners
{
    public class RollingFlatFileTraceListener : CustomTraceListener
    {
        private readonly string fileName;
        private readonly string header;
        private readonly string footer;
        private readonly int rollSizeKB;
        private readonly string timeStampPattern;
        private readonly RollFileExistsBehavior rollFileExistsBehavior;
        private readonly RollInterval rollInterval;
        private DateTime rollStart;

        public RollingFlatFileTraceListener(string fileName, string header, string footer, ILogFormatter formatter,
            int rollSizeKB, string timeStampPattern, RollFileExistsBehavior rollFileExistsBehavior, RollInterval rollInterval)
        {
            this.fileName = fileName;
            this.header = header;
            this.footer = footer;
            Formatter = formatter;
            this.rollSizeKB = rollSizeKB;
            this.timeStampPattern = String.IsNullOrEmpty(timeStampPattern) ? "yyyy-MM-dd" : timeStampPattern;
            this.rollFileExistsBehavior = rollFileExistsBehavior;
            this.rollInterval = rollInterval;
            rollStart = File.Exists(fileName) ? File.GetCreationTime(fileName) : DateTime.Now;
        }

        /// <summary>
        /// This stub writes every entry without checking the listener's Filter, which Enterprise
        /// Library's listener consults first.
        /// </summary>
        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
        {
            LogEntry logEntry = data as LogEntry;
            string text = (logEntry != null && Formatter != null) ? Formatter.Format(logEntry) : data.ToString();
            RollIfDue();
            foreach (string line in new[] { header, text, footer })
            {
                if (!String.IsNullOrEmpty(line))
                {
                    WriteLine(line);
                }
            }
        }

        public override void Write(string message)
        {
            // Each call reopens and appends to the file in this stub, while Enterprise Library's
            // listener writes through a stream it keeps open.
            File.AppendAllText(fileName, message);
        }

        public override void WriteLine(string message)
        {
            Write(message + Environment.NewLine);
        }

        private void RollIfDue()
        {
            if (!File.Exists(fileName))
            {
                return;
            }
            bool sizeReached = rollSizeKB > 0 && new FileInfo(fileName).Length >= rollSizeKB * 1024L;
            if (!sizeReached && DateTime.Now < NextRollTime())
            {
                return;
            }
            string archive = ArchiveName();
            if (File.Exists(archive))
            {
                File.Delete(archive);
            }
            File.Move(fileName, archive);
            rollStart = DateTime.Now;
        }

        private DateTime NextRollTime()
        {
            switch (rollInterval)
            {
                case RollInterval.Minute: return rollStart.AddMinutes(1);
                case RollInterval.Hour: return rollStart.AddHours(1);
                case RollInterval.Day: return rollStart.AddDays(1);
                case RollInterval.Week: return rollStart.AddDays(7);
                case RollInterval.Month: return rollStart.AddMonths(1);
                case RollInterval.Year: return rollStart.AddYears(1);
                case RollInterval.Midnight: return rollStart.Date.AddDays(1);
                default: return DateTime.MaxValue;
            }
        }

        // Increment: the next free sequence number after the time stamp; Overwrite: the time stamp alone.
        private string ArchiveName()
        {
            string baseName = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName))
                + "." + DateTime.Now.ToString(timeStampPattern);
            string extension = Path.GetExtension(fileName);
            if (rollFileExistsBehavior == RollFileExistsBehavior.Overwrite)
            {
                return baseName + extension;
            }
            int sequence = 1;
            while (File.Exists(baseName + "." + sequence + extension))
            {
                sequence++;
            }
            return baseName + "." + sequence + extension;
        }
    }
}
