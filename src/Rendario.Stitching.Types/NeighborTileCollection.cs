/*
 * Holds neighbor tiles keyed by position around a center tile. Tiles can be looked up by key or by
 * position, and the filtered copies share the same Tile objects.
 */
using System.Collections.Generic;
using System.Linq;

namespace Rendario.Stitching.Types
{
	public class NeighborTileCollection : NeighborCollection<Tile>
	{
		public NeighborTileCollection(Tile centerTile)
		{
			CenterTile = centerTile;
		}
		
		public Tile CenterTile { get; private set; }

		public IEnumerable<Tile> Tiles
		{
			get { return Values; }
		}

		/// <summary>
		/// Scans the values in a line, comparing TileKey. Returns false, with tile set to null,
		/// when no neighbor sits at that key.
		/// </summary>
		public bool TryGetTile(TileKey tileKey, out Tile tile)
		{
			tile = Values.FirstOrDefault(thisTile => thisTile.TileKey == tileKey);
			return tile != null;
		}

		public bool TryGetTile(AdjacentPosition neighborPosition, out Tile tile)
		{
			return TryGetValue(neighborPosition, out tile);
		}

		public NeighborTileCollection WithValidPositions
		{
			get
			{
				var newCollection = new NeighborTileCollection(CenterTile);
				foreach (var item in this)
				{
					var tile = item.Value;
					// Keeps a tile only if its positioning method is known and its positioning
					// details report a valid position.
					if (tile != null && tile.HasPosition && tile.PositioningDetails.IsValidPosition)
						newCollection.Add(item.Key, tile);
				}
				return newCollection;
			}
		}

		public NeighborTileCollection Filter(params AdjacentPosition[] neighborsToInclude)
		{
			var newCollection = new NeighborTileCollection(CenterTile);
			foreach (var correspondingLocation in MatchingNeighbors(neighborsToInclude))
			{
				newCollection.Add(correspondingLocation, this[correspondingLocation]);
			}
			return newCollection;
		}
	}
}
