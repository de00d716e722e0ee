/*
 * Two loggers: one gives its base the call signature text of a method entry, and the other writes
 * each formatted text entry to the debug output.
 */
namespace Rendario.Stitching.Types.Logging
{
    public class AppStitchLogger : AppCommonStitchLogger
    {
        public AppStitchLogger(string category) : base(category)
        {
        }

        protected override string GetMessage(MethodLogEntry methodInformation)
        {
            // Yields TypeName.Method(args), with null arguments shown as (null) and no arguments
            // as empty parentheses.
            return TextBasedStitchLogger.GetMethodCallSignature(methodInformation);
        }
    }

    public class DebugStitchLogger : TextBasedStitchLogger
    {
        public DebugStitchLogger() : base("Debug Stitch Logger")
        {
        }

        protected override void WriteToLog(string logEntry)
        {
            System.Diagnostics.Debug.WriteLine(logEntry);
        }

        protected override void CloseLogger()
        {
        }
    }
}
