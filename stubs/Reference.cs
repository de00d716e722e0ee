// Stand-in for Rendario.Common.Cache.Reference<T> (Rendario's cache library, not available here):
// a handle on a resource that disposes the resource when the handle owns it.
using System;

namespace Rendario.Common.Cache
{
    public class Reference<T> : IDisposable where T : class, IDisposable
    {
        private readonly bool ownsResource;

        public Reference(T resource, bool ownsResource)
        {
            Resource = resource;
            this.ownsResource = ownsResource;
        }

        public T Resource { get; private set; }

        /// <summary>
        /// A reference that owns its resource alone; the key names the resource, which no cache holds.
        /// </summary>
        public static Reference<T> CreateSingleReference(T resource, string key)
        {
            return new Reference<T>(resource, true);
        }

        public void Dispose()
        {
            if (ownsResource && Resource != null)
            {
                Resource.Dispose();
            }
            Resource = null;
        }
    }
}
