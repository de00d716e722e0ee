// Stand-in for Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ConfigurationElementTypeAttribute
// (Enterprise Library 6, not served here): names the configuration data of a configurable type.
using System;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ConfigurationElementTypeAttribute : Attribute
    {
        public ConfigurationElementTypeAttribute(Type configurationType)
        {
        }
    }
}
