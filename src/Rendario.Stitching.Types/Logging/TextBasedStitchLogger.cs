using System;
using System.Globalization;
using System.Text;

namespace Rendario.Stitching.Types.Logging
{
    /// <summary>
    /// Logger that writes the log entries to a text-based format.
    /// </summary>
    public abstract class TextBasedStitchLogger : IStitchLogger
    {
        #region Enums
        /// <summary>
        /// Describes the types of log entries that will be logged.
        /// </summary>
        [Flags]
        public enum FilterType
        {
            /// <summary>
            /// Default has the same three bits as LogAll, value 7. ExcludeAll (0) suppresses every
            /// filtered entry.
            /// </summary>
            Default = LogExceptions | LogInformational | LogMethodCalls,
            ExcludeAll = 0,
            LogExceptions = 1 << 0,
            LogInformational = 1 << 1,
            LogMethodCalls = 1 << 2,
            LogAll = LogExceptions | LogInformational | LogMethodCalls
        }
        #endregion

        #region Contructor
        /// <summary>
        /// Constructor.
        /// </summary>
        protected TextBasedStitchLogger(string loggerName)
        {
            Name = loggerName;
            Enabled = true;
            SetDefaults();
        }

        private void SetDefaults()
        {
            // The static defaults are copied here, so changing them later affects only loggers
            // constructed afterwards.
            Filter = FilterType.Default;
            TimeStampFormat = DefaultTimeStampFormat;
            FormatProvider = DefaultFormatProvider;
            SeparationCharacter = DefaultSeparationCharacter;
            CompositeMessageSeparationCharacter = DefaultCompositeMessageSeparationCharacter;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the format (convention) used for the timestamps. All timestamps
        /// will be written using this format.
        /// </summary>
        public string TimeStampFormat { get; set; }
        /// <summary>
        /// Gets or sets the format provider.
        /// </summary>
        public IFormatProvider FormatProvider { get; set; }
        /// <summary>
        /// Gets or sets the string placed between individual fields within a log entry.
        /// </summary>
        public string SeparationCharacter { get; set; }
        /// <summary>
        /// Gets or sets the string separating individual pieces of information when multiple
        /// pieces of information comprise one logical piece of information (e.g., when a function
        /// has multiple parameters).
        /// </summary>
        public string CompositeMessageSeparationCharacter { get; set; }

        /// <summary>
        /// Gets or sets the type of log entries that will be logged.
        /// </summary>
        public FilterType Filter { get; set; }

        private bool ShouldLogInfo
        {
            // All three bits of a flag must be set, and Enabled is checked first, so a closed
            // logger drops entries.
            get { return Enabled && ((Filter & FilterType.LogInformational) == FilterType.LogInformational); }
        }

        private bool ShouldLogMethodCalls
        {
            get { return Enabled && ((Filter & FilterType.LogMethodCalls) == FilterType.LogMethodCalls); }
        }

        private bool ShouldLogExceptions
        {
            get { return Enabled && ((Filter & FilterType.LogExceptions) == FilterType.LogExceptions); }
        }

        #endregion //Properties

        #region IStitchLogger Members
        public bool Enabled { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Session entries skip both Enabled and Filter. They are written even with ExcludeAll or
        /// after Close.
        /// </summary>
        public void StartSession(SessionLogEntry sessionInfo)
        {
            var s = BuildLogText(sessionInfo, FormatNewSession(sessionInfo));
            WriteToLog(s);
        }

        public void StopSession(SessionLogEntry sessionInfo)
        {
            var s = BuildLogText(sessionInfo, FormatStopSession(sessionInfo));
            WriteToLog(s);
        }

        /// <summary>
        /// Enabled is cleared only after CloseLogger returns, so a throwing CloseLogger leaves the
        /// logger enabled.
        /// </summary>
        public void Close()
        {
            CloseLogger();
            Enabled = false;
        }

        /// <summary>
        /// Warnings share the LogInformational flag and the info format, so they look the same as
        /// info entries in the output.
        /// </summary>
        public void LogWarning(InfoLogEntry warning)
        {
            if (ShouldLogInfo)
            {
                var s = BuildLogText(warning, FormatInfo(warning));
                WriteToLog(s);
            }
        }

        public void LogInfo(InfoLogEntry information)
        {
            if (ShouldLogInfo)
            {
                var s = BuildLogText(information, FormatInfo(information));
                WriteToLog(s);
            }
        }

        public void LogMethod(MethodLogEntry methodInformation)
        {
            if (ShouldLogMethodCalls)
            {
                var s = BuildLogText(methodInformation, FormatMethodCall(methodInformation));
                WriteToLog(s);
            }
        }

        public void LogException(ExceptionLogEntry exceptionInformation)
        {
            if (ShouldLogExceptions)
            {
                var s = BuildLogText(exceptionInformation, FormatException(exceptionInformation));
                WriteToLog(s);
            }
        }

        /// <summary>
        /// Builds the text to log for a particular log entry, given the contents (formatted string
        /// of a log entry). This function takes care of adding the timestamp, spacing and source
        /// of the log entry.
        /// </summary>
        private string BuildLogText(LogEntry logEntry, string content)
        {
            // Shape: timestamp, separator, content, separator, "Source: X". With the defaults, the
            // separators are tabs.
            return FormatTimeStamp(logEntry.TimeStamp)  + SeparationCharacter +
                content  + SeparationCharacter +
                FormatSource(logEntry.Originator);
        }

        protected abstract void WriteToLog(string logEntry);

        protected abstract void CloseLogger();
        #endregion //IStitchLogger Members

        /// <summary>
        /// parts must hold at least one element, because parts[0] is read unconditionally.
        /// </summary>
        private string BuildCompositeMessage(params string[] parts)
        {
            var sb = new StringBuilder(parts[0]);
            for (var i = 1; i < parts.Length; i++)
            {
                sb.Append(CompositeMessageSeparationCharacter);
                sb.Append(parts[i]);
            }
            return sb.ToString();
        }

        private string FormatTimeStamp(DateTime timeStamp)
        {
            // ':' in the format string is the provider's time separator. "fff" gives three-digit
            // milliseconds, and "HH" gives 24-hour time.
            return timeStamp.ToString(TimeStampFormat, FormatProvider);
        }

        private static string FormatSource(object originator)
        {
            // string.Format renders a null originator as an empty string.
            return string.Format("Source: {0}", originator);
        }

        /// <summary>
        /// Formats a method name, including the type name of
        /// the originator.
        /// </summary>
        private static string FormatMethodName(LogEntry logEntry)
        {
            // Originator must be non-null, since its runtime type name is read.
            return string.Format("{0}.{1}", logEntry.Originator.GetType().Name, logEntry.MethodName);
        }

        /// <summary>
        /// Formats an informational or warning entry.
        /// </summary>
        private static string FormatInfo(InfoLogEntry entry)
        {
            return string.Format("{0}: {1}", FormatMethodName(entry), entry.Info);
        }

        /// <summary>
        /// Returns a formatted string for a new session, containing the timestamp
        /// of the logging session and the session information passed in.
        /// </summary>
        private static string FormatNewSession(SessionLogEntry sessionInfo)
        {
            // ToLongDateString and ToLongTimeString use the current culture, not FormatProvider or
            // TimeStampFormat.
            return string.Format("New logging session on {0} {1}. {2}",
                sessionInfo.TimeStamp.ToLongDateString(),
                sessionInfo.TimeStamp.ToLongTimeString(),
                sessionInfo.Info);
        }

        private static string FormatStopSession(SessionLogEntry sessionInfo)
        {
            return string.Format("End of logging session. {0}", sessionInfo.Info);
        }

        /// <summary>
        /// Returns a formatted string for an exception, including the exception information (inner exceptions
        /// are recursively documented) and parameter information.
        /// </summary>
        private string FormatException(ExceptionLogEntry entry)
        {
            // This produces three parts joined by CompositeMessageSeparationCharacter.
            // entry.Exception must be non-null.
            return BuildCompositeMessage(
                string.Format("EXCEPTION: {0} caught in {1}", entry.Exception.GetType(),
                    FormatMethodName(entry)),
                        string.Format("Info: {0}",entry.Info),
                        string.Format("Exception Details: {0}",
                            RecursiveExceptionMessage.BuildMessage(entry.Exception, 5))
                                );
        }

        /// <summary>
        /// Returns a formatted string for a method call, including parameter values.
        /// </summary>
        private static string FormatMethodCall(MethodLogEntry entry)
        {
            return string.Format("{0}({1})", FormatMethodName(entry), FormatArguments(entry));
        }

        /// <summary>
        /// Returns a comma-separated list of the arguments.
        /// </summary>
        private static string FormatArguments(MethodLogEntry entry)
        {
            // A null or empty argument array yields "Type.Method()".
            if (entry.Arguments == null || entry.Arguments.Length == 0)
                return string.Empty;
            
            //Use a StringBuilder so that we don't cause massive garbage collection overhead when
            //there are a lot of separate strings
            var strArguments = new StringBuilder(FormatObject(entry.Arguments[0]));
        
            for (var i = 1; i < entry.Arguments.Length; i++)
            {
                // Arguments are joined with a plain comma, not
                // CompositeMessageSeparationCharacter. For example, a tile at row 2, column 3,
                // then null, then 5 gives "Tile[2,3],(null),5".
                strArguments.Append(",");
                strArguments.Append(FormatObject(entry.Arguments[i]));
            }
        
            return strArguments.ToString();
        }

        private static string FormatObject(object o)
        {
            if (o == null)
                return "(null)";
            // The first matching case wins. The collection types print a fixed label, so their
            // contents never reach the log.
            switch (o)
            {
                case Tile tile:
                    return $"Tile[{tile.Row},{tile.Column}]";
                case NeighborRegistrationCollection _:
                    return "(neighbor registrations)";
                case NeighborTileCollection _:
                    return "(neighbor tiles)";
                default:
                    return o.ToString();
            }
        }

        /// <summary>
        /// This exposes the private formatter so AppStitchLogger can reuse the same signature text.
        /// </summary>
        public static string GetMethodCallSignature(MethodLogEntry methodInfo)
        {
            return FormatMethodCall(methodInfo);
        }

        public static string GetShortMethodName(LogEntry logEntry)
        {
            return FormatMethodName(logEntry);
        }

        public static string DefaultTimeStampFormat = "MM-dd-yyyy HH:mm:ss.fff";
        public static readonly IFormatProvider DefaultFormatProvider = new CultureInfo("en-us");
        public static string DefaultSeparationCharacter = "\t";
        public static string DefaultCompositeMessageSeparationCharacter = ";  ";
}
}
