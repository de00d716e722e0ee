// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging.Formatters.ILogFormatter (Enterprise Library 6, not served here).
namespace Microsoft.Practices.EnterpriseLibrary.Logging.Formatters
{
    public interface ILogFormatter
    {
        string Format(LogEntry log);
    }
}
