/*
 * Forwards stitching log entries to the shared Log facility under one category, turning each entry
 * into a message and its originator into a text tag. Session, info and method entries are written
 * at Debug severity, and exceptions go through Log.WriteException. When EnableExceptionsOnlyFilter
 * is set, info and method entries are dropped, while session and exception entries are still
 * written.
 */
using System;

using Rendario.Logging;

namespace Rendario.Stitching.Types.Logging
{
    public class AppCommonStitchLogger : IStitchLogger
    {
        private const string DefaultLoggingCategory = "Stitching";
        public string LoggingCategory { get; set; }
        public bool EnableExceptionsOnlyFilter { get; set; }

        /// <summary>
        /// Enabled keeps its default of false, and StitchLogging only dispatches to sinks whose
        /// Enabled is true, so nothing arrives until it is set. Every instance gets the same Name,
        /// and StitchLogging.Attach rejects a second logger with an equal Name.
        /// </summary>
        public AppCommonStitchLogger()
        {
            Name = "App Common Logging logger";

            LoggingCategory = DefaultLoggingCategory;
            EnableExceptionsOnlyFilter = false;
        }

        /// <summary>
        /// Runs the default constructor first, so Name and the filter default are set before the
        /// category is replaced.
        /// </summary>
        public AppCommonStitchLogger(string loggingCategory) : this()
        {
            LoggingCategory = loggingCategory;
        }

        public bool Enabled { get; set; }

        public string Name { get; set; }

        public void StartSession(SessionLogEntry sessionInfo)
        {
            String msg = String.Format("StitchLogging.StartSession {0}", sessionInfo.Info);

            String orginator = GetOrginator(sessionInfo);

            Log.Write(msg, LogSeverity.Debug, LoggingCategory, orginator);
        }

        /// <summary>
        /// A null Originator makes ToString throw; through StitchLogging that exception is caught
        /// per sink and the entry is lost.
        /// </summary>
        private static String GetOrginator(LogEntry logEntry)
        {
            return logEntry.Originator.ToString();
        }
        public void StopSession(SessionLogEntry sessionInfo)
        {
            String msg = "Ending logging for stitching component";

            string orginator = GetOrginator(sessionInfo);

            Log.Write(msg, LogSeverity.Debug, LoggingCategory, orginator);
        }

        public void Close()
        {
        }

        public void LogInfo(InfoLogEntry information)
        {
            if (!EnableExceptionsOnlyFilter)
            {
                String message = String.Format("{0}: {1}", information.MethodName, information.Info);

                String orginator = GetOrginator(information);

                Log.Write(message, LogSeverity.Debug, LoggingCategory, orginator);
            }
        }

        public void LogMethod(MethodLogEntry methodInformation)
        {
            if (!EnableExceptionsOnlyFilter)
            {
                String message = GetMessage(methodInformation);

                String orginator = GetOrginator(methodInformation);

                Log.Write(message, LogSeverity.Debug, LoggingCategory, orginator);
            }
        }

        public void LogException(ExceptionLogEntry exceptionInformation)
        {
            String message = String.Format("Exception caught in {0};{1}", exceptionInformation.MethodName, exceptionInformation.Info);

            String orginator = GetOrginator(exceptionInformation);

            Log.WriteException(message, LoggingCategory, orginator, exceptionInformation.Exception);
        }

        /// <summary>
        /// Virtual, so a subclass can replace the text that LogMethod writes for a method entry.
        /// </summary>
        protected virtual string GetMessage(MethodLogEntry methodInformation)
        {
            return TextBasedStitchLogger.GetMethodCallSignature(methodInformation);
        }
    }
}
