/*
 * Tile image factory that also has a settable cache size and a call to clear the cache.
 */
namespace Rendario.Stitching.Types
{
    public interface ICachingTileImageFactory : ITileImageFactory
    {
        long CacheSize { get; set; }
        void ClearCache();

    }
}
