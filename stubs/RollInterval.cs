// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners.RollInterval (Enterprise Library 6, not served here).
namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners
{
    public enum RollInterval
    {
        None,
        Minute,
        Hour,
        Day,
        Week,
        Month,
        Year,
        Midnight
    }
}
