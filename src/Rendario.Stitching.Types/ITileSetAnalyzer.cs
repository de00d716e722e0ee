/*
 * Tile set worker that analyzes a whole set or a single tile, with a TileUpdated event.
 */
using System;
using Rendario.Common;

namespace Rendario.Stitching.Types
{
    public interface ITileSetAnalyzer : ITileSetWorker
    {
        event EventHandler<TileEventArgs> TileUpdated;

        TileSetWorkerResults AnalyzeTileSet();

        void AnalyzeTile(Tile tileToAnalyze);
    }
}
