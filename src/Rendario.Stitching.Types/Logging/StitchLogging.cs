using System;
using System.Collections.Generic;
using System.Linq;

namespace Rendario.Stitching.Types.Logging
{
    // Class for allowing logging to various sources
    public class StitchLogging
    {
        // definitions of logging/reporting parameters
        public const String LogFilePathTag = "logpath";
        public const String LogNameSpecTag = "logspec";

        /// <summary>
        /// Private instance used as the Originator of the parameterless session entries; its
        /// ToString yields the type name.
        /// </summary>
        private static readonly StitchLogging _objectIdentifier;
        private static readonly List<IStitchLogger> _listeners;

        /// <summary>
        /// Logging stays off until StartSession runs or Enabled is set directly.
        /// </summary>
        static StitchLogging()
        {
            _objectIdentifier = new StitchLogging();
            _listeners = new List<IStitchLogger>();

            Enabled = false;
        }

        private StitchLogging()
        { }

      /// <summary>
        /// determine of any of the operations should be logged for any other purpose
        /// </summary>
        public static bool Enabled { get; set; }

        /// <summary>
        /// enumeration of loggers currently registered. 
        /// </summary>
        public static IStitchLogger[] Listeners
        {
            get
            {
                // Returns a copy, so the dispatch loops iterate a snapshot. A listener that
                // attaches or detaches during a callback does not invalidate the enumeration.
                return _listeners.ToArray();
            }
        }

        #region Listener management
        /// <summary>
        /// attach a new logger.  No resource sequencing should be take into account for order of attachment
        /// </summary>
        /// <param name="logger"></param>
        public static void Attach(IStitchLogger logger)
        {
            // Names must be unique among attached loggers. Two loggers with a null Name also
            // collide, because FindLoggerByName(null) matches a null Name.
            if (logger == null)
            {
                throw new ArgumentNullException();
            }

            if (_listeners.Contains(logger))
            {
                throw new ArgumentException("A logger can only be registered once");
            }

            if (FindLoggerByName(logger.Name) != null)
            {
                throw new ArgumentException("A logger with same name is already attached");
            }

            _listeners.Add(logger);
        }

        /// <summary>
        /// remove the reference of this logggin sink from the logging driver.
        /// </summary>
        /// <param name="logger"></param>
        public static void Detach(IStitchLogger logger)
        {
            // Removing a logger that is not attached does nothing. Detach never calls Close.
            _listeners.Remove(logger);
        }

        /// <summary>
        /// remove the logging sink by name
        /// </summary>
        /// <param name="loggerName"></param>
        public static void Detach(String loggerName)
        {
            // An unknown name does nothing.
            IStitchLogger logger = FindLoggerByName(loggerName);
            if (logger != null)
            {
                _listeners.Remove(logger);
            }
        }

        /// <summary>
        /// Retrieve a IStitchLogger, or null if there is no logger of that colloquial name
        /// </summary>
        /// <param name="loggerName"></param>
        /// <returns></returns>
        public static IStitchLogger FindLoggerByName(String loggerName)
        {
            // Ordinal, case-sensitive comparison. Attach keeps names unique, so at most one logger
            // matches.
            return _listeners.FirstOrDefault(logger => logger.Name == loggerName);
        }

        #endregion
        #region Sessions

        /// <summary>
        /// start a new logging pass
        /// </summary>
        public static void StartSession()
        {
            StartSession(new SessionLogEntry(_objectIdentifier, "StartSession", null));
        }

        /// <summary>
        /// start a new logging pass with additional information
        /// </summary>
        /// <param name="sessionInfo">additional info to track session.</param>
        public static void StartSession(SessionLogEntry sessionInfo)
        {
            // Listeners are told first and the global switch is set afterwards. Start and stop
            // entries go to each enabled listener whatever the global switch is.
            StartSessionOnListners(sessionInfo);
            Enabled = true;
        }

        /// <summary>
        /// Stop a logging pass.
        /// </summary>
        /// <param name="closeListeners">indicates whether to close all the listners also</param>
        public static void StopSession(bool closeListeners)
        {
            StopSession(new SessionLogEntry(_objectIdentifier, "StopSession", null), closeListeners);
        }

        /// <summary>
        /// Stop a logging pass with additional information to tag the stop
        /// </summary>
        /// <param name="sessionInfo">tag for log session</param>
        /// <param name="closeListeners">indicates whether to close all the listners also</param>
        public static void StopSession(SessionLogEntry sessionInfo, bool closeListeners)
        {
            StopSessionOnListeners(sessionInfo);
            // Enabled is cleared before any closing. With closeListeners false, the listeners stay
            // attached and open for the next session.
            Enabled = false;

            if (closeListeners)
            {
                CloseAllListeners();
            }
        }

        /// <summary>
        /// Close down all the listeners
        /// </summary>
        public static void Close()
        {
            // Closes every attached listener, including those whose Enabled is false. They stay
            // attached, and Enabled is left unchanged.
            CloseAllListeners();
        }

        /// <summary>
        /// Remove all the listeners and disable the log
        /// </summary>
        public static void Reset()
        {
            // Listeners are dropped without Close being called on them.
            _listeners.Clear();
            Enabled = false;
        }

        #endregion
        #region dispatch
        /// <summary>
        /// Close down all the listeners
        /// </summary>
        private static void CloseAllListeners()
        {
            // Each listener has its own try/catch, so one failing sink does not stop the rest from
            // being closed.
            foreach (IStitchLogger loggingSink in Listeners)
            {
                try
                {
                    loggingSink.Close();
                }
                catch (Exception ex)
                {
                    WriteLogFailureToDebug(loggingSink, "Could not close listener", ex);
                }
            }
        }

        /// <summary>
        /// start the logging session in the loggings sinks
        /// </summary>
        /// <param name="sessionInfo"></param>
        private static void StartSessionOnListners(SessionLogEntry sessionInfo)
        {
            foreach (IStitchLogger loggingSink in Listeners)
            {
                try
                {
                    if (loggingSink.Enabled)
                    {
                        loggingSink.StartSession(sessionInfo);
                    }
                }
                catch (Exception ex)
                {
                    WriteLogFailureToDebug(loggingSink, "Could not start session on listener", ex);
                }
            }
        }

        /// <summary>
        /// finish a logging session for all the logging sinks
        /// </summary>
        /// <param name="sessionInfo"></param>
        private static void StopSessionOnListeners(SessionLogEntry sessionInfo)
        {
            foreach (IStitchLogger loggingSink in Listeners)
            {
                try
                {
                    if (loggingSink.Enabled)
                    {
                        loggingSink.StopSession(sessionInfo);
                    }
                }
                catch (Exception ex)
                {
                    WriteLogFailureToDebug(loggingSink, "Could not stop session on listener", ex);
                }
            }
        }
        /// <summary>
        /// track some external information, as opposed to a specific method call.
        /// </summary>
        /// <param name="sourceObject">calling object, this; or an human readable style tag for the calling info</param>
        /// <param name="sourceMethod">calling methed</param>
        /// <param name="info">new information to specifically track.</param>
        public static void LogInfo(Object sourceObject, String sourceMethod, String info)
        {
            // Enabled is checked before the entry is built, so nothing is allocated while logging
            // is off. The entry overload checks again because it is public too.
            if (Enabled)
            {
                LogInfo(new InfoLogEntry(sourceObject, sourceMethod, info));
            }
        }

        /// <summary>
        /// track some external information, as opposed to a specific method call.
        /// </summary>
        /// <param name="info">new information to specifically track.</param>
        public static void LogInfo(InfoLogEntry info)
        {
            if (Enabled)
            {
                LogInfoOnListeners(info);
            }
        }

        /// <summary>
        /// Record a caught exception at any point in the stitching application
        /// </summary>
        /// <param name="objectThatCaughtException">object that caught that exception.</param>
        /// <param name="methodThatCaughtException">method on that object that caught that exception.</param>
        /// <param name="exception">ref tio the exception caught</param>
        /// <param name="additionalInfo">optional information included</param>
        public static void LogException(Object objectThatCaughtException, String methodThatCaughtException, Exception exception, String additionalInfo)
        {
            // ExceptionLogEntry rejects a null exception, but only while Enabled is true. While
            // logging is off, a null exception passes without error.
            if (Enabled)
            {
                LogException(new ExceptionLogEntry(objectThatCaughtException, methodThatCaughtException, exception, additionalInfo));
            }
        }

        /// <summary>
        /// Record a caught exception
        /// </summary>
        /// <param name="exceptionInfo">the information about the caught exception.</param>
        public static void LogException(ExceptionLogEntry exceptionInfo)
        {
            if (Enabled)
            {
                LogExceptionOnListeners(exceptionInfo);
            }
        }

        /// <summary>
        /// Track a method entry
        /// </summary>
        /// <param name="objectOfMethod">Object a method is being called on</param>
        /// <param name="methodName">method that was called</param>
        /// <param name="arguments">one or more arguments included.</param>
        public static void LogMethod(Object objectOfMethod, String methodName, params Object[] arguments)
        {
            // With no arguments, params gives an empty array. An explicit null reaches
            // MethodLogEntry, which turns it into one null element.
            if (Enabled)
            {
                LogMethod(new MethodLogEntry(objectOfMethod, methodName, arguments));
            }
        }

        /// <summary>
        /// Track a method entry
        /// </summary>
        /// <param name="methodInformation">the information about a method entry for logging.</param>
        public static void LogMethod(MethodLogEntry methodInformation)
        {
            if (Enabled)
            {
                LogMethodOnListeners(methodInformation);
            }
        }

        /// <summary>
        /// Log an informational entry
        /// </summary>
        /// <param name="logInfo"></param>
        private static void LogInfoOnListeners(InfoLogEntry logInfo)
        {
            foreach (IStitchLogger loggingSink in Listeners)
            {
                try
                {
                    if (loggingSink.Enabled)
                    {
                        loggingSink.LogInfo(logInfo);
                    }
                }
                catch (Exception ex)
                {
                    WriteLogFailureToDebug(loggingSink, "Could not log info to listener", ex);
                }
            }
        }

        /// <summary>
        /// Log an exception entry
        /// </summary>
        /// <param name="exceptionInfo"></param>
        private static void LogExceptionOnListeners(ExceptionLogEntry exceptionInfo)
        {
            foreach (IStitchLogger loggingSink in Listeners)
            {
                try
                {
                    if (loggingSink.Enabled)
                    {
                        loggingSink.LogException(exceptionInfo);
                    }
                }
                catch (Exception ex)
                {
                    WriteLogFailureToDebug(loggingSink, "Could not log excpetion to listener", ex);
                }
            }
        }

        /// <summary>
        /// Log an method entry entry
        /// </summary>
        /// <param name="methodInfo"></param>
        private static void LogMethodOnListeners(MethodLogEntry methodInfo)
        {
            foreach (IStitchLogger loggingSink in Listeners)
            {
                try
                {
                    if (loggingSink.Enabled)
                    {
                        loggingSink.LogMethod(methodInfo);
                    }
                }
                catch (Exception ex)
                {
                    WriteLogFailureToDebug(loggingSink, "Could not log method info to listener", ex);
                }
            }
        }

        /// <summary>
        /// Debug.WriteLine is conditional on the DEBUG symbol, so listener failures produce no
        /// output in other builds.
        /// </summary>
        private static void WriteLogFailureToDebug(IStitchLogger logger, string message, Exception ex)
        {
            System.Diagnostics.Debug.WriteLine(String.Format("{0} {1}: {2}", message, logger.Name, ex.Message));
        }

        #endregion

        /// <summary>
        /// Delegates to StitchingTraceListener and has no effect on the IStitchLogger listeners.
        /// </summary>
        public static void ChangeLogLocation(String logPath)
        {
            StitchingTraceListener.ChangeLogLocation(logPath);
        }

        /// <summary>
        /// Call from Subscribing stitching application for logging to directory containing project, before StitchLogging.StartSession
        /// after StitchLogging.StopSession or at end of application.
        /// </summary>
        /// <param name="projectPath">directory path containing the project</param>
        public static void ReportStitchingtStart(String projectPath, String logNameSpec)
        {
            // Leaves Enabled and the listeners alone. The path and name spec reach
            // StitchingTraceListener as a Start entry sent through Logger.Write.
            StitchingTraceListener.ReportStitchingtStart(projectPath, logNameSpec);
        }

        /// <summary>
        /// Call from Subscribing stitching application for logging to directory containing project, before StitchLogging.StartSession
        /// after StitchLogging.StopSession or at end of application and call 
        /// </summary>
        public static void ReportStitchingStop()
        {
            // Sends a Stop entry, on which the trace listener closes its file.
            StitchingTraceListener.ReportStitchingStop();
        }
    }
}
