/*
 * Tile set worker that stitches the whole set or one tile onto a large-image canvas given with an
 * origin point; it also exposes a cropping switch, a canvas factory and a TileBlended event.
 */
using System;
using System.Drawing;
using Maps.Common.LargeImage;

namespace Rendario.Stitching.Types
{
    public interface ITileSetBlender: ITileSetWorker
    {
        event EventHandler<TileEventArgs> TileBlended;

        ILargeImage Canvas { get; }
        ILargeImageFactory CanvasProvider { get; set; }
        Point CanvasOrigin { get; }

        bool EnableCropping { get; set; }

        void SetCanvas(ILargeImage canvas, Point canvasOrigin);

        TileSetWorkerResults StitchTiles();
       
        void StitchTile(Tile tile);
    }
}
