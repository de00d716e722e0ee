/*
 * Supplies each tile's image wrapped in a Reference, and the image size on its own.
 */
using System.Drawing;
using Rendario.Common.Cache;
using Rendario.Imaging;

namespace Rendario.Stitching.Types
{
    public interface ITileImageFactory
    {
        Reference<RawImage> GetImage(Tile tile);
        Size GetImageSize(Tile tile);
        
    }
}
