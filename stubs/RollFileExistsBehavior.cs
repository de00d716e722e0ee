// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners.RollFileExistsBehavior (Enterprise Library 6, not served here).
namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners
{
    public enum RollFileExistsBehavior
    {
        Overwrite,
        Increment
    }
}
