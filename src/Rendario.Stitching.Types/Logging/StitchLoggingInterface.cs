namespace Rendario.Stitching.Types.Logging
{
    /// <summary>
    /// implement this interface if you want to log stitching output. Remember to turn logging on:
    /// <code>StitchLogging.Enabled = true;</code>
    /// </summary>
    public interface IStitchLogger
    {
        /// <summary>
        /// Signals to listeners whether logging is enabled or disabled for this log  entry.
        /// </summary>
        bool Enabled
        {
            // StitchLogging reads this before every dispatch, session start and stop included.
            // Close is called whatever its value.
            get;
            set;
        }

        /// <summary>
        /// Name of the logger, can be used to access it specifically later.
        /// </summary>
        string Name
        {
            // Attach rejects a second logger with an equal Name. Detach(String) and
            // FindLoggerByName look loggers up by this value.
            get;
            set;
        }

        /// <summary>
        /// Enable the logging
        /// </summary>
        /// <param name="sessionInfo">containing any data passed to StartSession.</param>
        void StartSession(SessionLogEntry sessionInfo);

        /// <summary>
        /// Disable the logging.
        /// </summary>
        /// <param name="sessionInfo">containing any data passed to StopSession.</param>
        void StopSession(SessionLogEntry sessionInfo);

        /// <summary>
        /// Close the logger
        /// </summary>
        void Close();

        /// <summary>
        /// Allows you to track some event in stitching.
        /// </summary>
        /// <param name="information">the body of information being passed to listeners.</param>
        void LogInfo(InfoLogEntry information);

        /// <summary>
        /// Track a method entry
        /// </summary>
        /// <param name="methodInformation">the name of the method with full namespace and a list of any attendant arguments.</param>
        void LogMethod(MethodLogEntry methodInformation);

        /// <summary>
        /// Track an exception caught
        /// </summary>
        /// <param name="exceptionInformation">tthe exception that was caught</param>
        void LogException(ExceptionLogEntry exceptionInformation);
    }
}
