// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging.Configuration.CustomTraceListenerData
// (Enterprise Library 6, not served here): the configuration data of a custom trace listener.
namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration
{
    public class CustomTraceListenerData
    {
    }
}
