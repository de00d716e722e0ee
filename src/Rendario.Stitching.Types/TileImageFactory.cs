using Rendario.Imaging;
using Maps.Common.Utils;

namespace Rendario.Stitching.Types
{
    /// <summary>
    /// An implementation of the base caching factory <see cref="BaseCachingTileImageFactory"/>, this implementation
    /// uses the type <see cref="ImageFileHelper"/> to load individual tiles from disk at run-time.
    /// </summary>
    public class TileImageFactory : BaseCachingTileImageFactory
    {
        /// <summary>
        /// Initializes an instance of the factory using the default caching size (<see cref="BaseCachingTileImageFactory.DefaultCacheSizeInBytes"/>)
        /// </summary>
        public TileImageFactory()
        {
        }

        /// <summary>
        /// Initializes an instance of the factory using a custom user-specified cache size.
        /// </summary>
        public TileImageFactory(long cacheSizeInBytes)
            : base(cacheSizeInBytes)
        {
        }

        /// <summary>
        /// This method is invoked by the base class when image data isn't found in its cache.
        /// This implementation uses the <see cref="ImageFileHelper"/> to open up the <see cref="Tile"/>'s
        /// image file to load the associated image data.
        /// </summary>
        protected override RawImage GetImageWhenNotInCache(Tile tile)
        {
            // Called only on a cache miss. Any exception from loading the file is not caught here
            // and reaches the caller.
            return ImageFileHelper.LoadRawImage(tile.ImageFileFullPath);
        }
    }
}
