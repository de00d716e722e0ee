/*
 * Carries a tile and, optionally, its neighbor registrations as event data; both are fixed at
 * construction and read-only afterwards.
 */
using System;

namespace Rendario.Stitching.Types
{
    public class TileEventArgs : EventArgs
    {
        /// <summary>
        /// Leaves Registrations null, so handlers must allow for a missing collection.
        /// </summary>
        public TileEventArgs(Tile tile)
            : this(tile, null)
        {
        }

        public TileEventArgs(Tile tile, NeighborRegistrationCollection registrations)
        {
            Tile = tile;
            Registrations = registrations;
        }

        public Tile Tile { get; private set; }
        public NeighborRegistrationCollection Registrations { get; private set; }
    }
}
