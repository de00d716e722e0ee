// Stand-in for Rendario.Common.Cache.RawImageCache (Rendario's cache library, not available here):
// keeps images by key up to a maximum of pixel bytes, dropping the least recently used first.
using System.Collections.Generic;
using System.Linq;
using Rendario.Imaging;

namespace Rendario.Common.Cache
{
    public class RawImageCache
    {
        public const long DefaultMaximumCacheSize = 512L * 1024 * 1024;

        // least recently used first
        private readonly List<KeyValuePair<string, RawImage>> images = new List<KeyValuePair<string, RawImage>>();
        private readonly object lockObj = new object();
        private long maximumCacheSize;

        public RawImageCache()
            : this(DefaultMaximumCacheSize)
        {
        }

        public RawImageCache(long maximumCacheSizeInBytes)
        {
            maximumCacheSize = maximumCacheSizeInBytes;
        }

        public long MaximumCacheSize
        {
            get { return maximumCacheSize; }
            set
            {
                lock (lockObj)
                {
                    maximumCacheSize = value;
                    MakeRoom(0);
                }
            }
        }

        /// <summary>
        /// Keeps the image under the key, unless it is larger than the maximum. Dropped images are not disposed.
        /// </summary>
        public void Add(string key, RawImage image)
        {
            lock (lockObj)
            {
                images.RemoveAll(item => item.Key == key);
                long size = image.Pixels.LongLength;
                if (size > maximumCacheSize)
                {
                    return;
                }
                MakeRoom(size);
                images.Add(new KeyValuePair<string, RawImage>(key, image));
            }
        }

        /// <summary>
        /// Returns a new reference to the image held under the key, which does not dispose it, or null.
        /// </summary>
        public Reference<RawImage> Get(string key)
        {
            lock (lockObj)
            {
                int index = images.FindIndex(item => item.Key == key);
                if (index < 0)
                {
                    return null;
                }
                KeyValuePair<string, RawImage> found = images[index];
                images.RemoveAt(index);
                images.Add(found);
                return new Reference<RawImage>(found.Value, false);
            }
        }

        public void Clear()
        {
            lock (lockObj)
            {
                images.Clear();
            }
        }

        private void MakeRoom(long size)
        {
            while (images.Count > 0 && images.Sum(item => item.Value.Pixels.LongLength) + size > maximumCacheSize)
            {
                images.RemoveAt(0);
            }
        }
    }
}
