using System;
using Rendario.Common;

namespace Rendario.Stitching.Types
{
    /// <summary>
    /// Computes tile registrations against neighbors, either for the whole set through
    /// RegisterTileSet or for a single tile through RegisterTile.
    /// </summary>
    public interface ITileSetAligner : ITileSetWorker
    {
        /// <summary>
        /// Raised when a tile's registration changes, including later updates made after
        /// RegisterTile has returned.
        /// </summary>
        event EventHandler<TileEventArgs> TileAlignmentChanged;

        /// <summary>
        /// Registers every tile of TileSet and reports the overall outcome.
        /// </summary>
        TileSetWorkerResults RegisterTileSet();
        /// <summary>
        /// Register a tile according to its specified neighbor, and also changes it according to subsequent 
        /// tile position reports.
        /// </summary>
        /// <param name="tileToRegister"></param>
        /// <param name="neighborToRegisterTo"></param>
        void RegisterTile(Tile tileToRegister, AdjacentPosition neighborToRegisterTo);
        /// <summary>
        /// In cases where an aligner knows to calculate a position using more than one neighbor, the neighborsToRegisterTo 
        /// parameter should have multiple values.
        /// </summary>
        /// <param name="tileToRegister"></param>
        /// <param name="neighborsToRegisterTo"></param>
	    void RegisterTile(Tile tileToRegister, AdjacentPosition[] neighborsToRegisterTo);
	
        
        /// <summary>
        /// Ensure integrity of registration data after external change in tile positions.
        /// </summary>
        void ReevaluateRegistrationsValidity();

    }
}
