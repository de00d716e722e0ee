/*
 * Tile set worker that computes positions for all tiles, only invalid ones, or a single tile, with
 * a TilePositionChanged event.
 */
using System;
using Rendario.Common;

namespace Rendario.Stitching.Types
{
    public interface ITileSetPositionCalculator : ITileSetWorker
    {
        event EventHandler<TileEventArgs> TilePositionChanged;

        TileSetWorkerResults CalculateAllPositions();

        TileSetWorkerResults RecalculateInvalidPositions();

        void CalculateTilePosition(Tile tile);
    }
}
