/*
 * Extension helpers for AdjacentPosition that classify a position by axis and by direction, map it
 * to its opposite or to its mirror image for a flipped tile, parse it from its name, and work out
 * which position one tile key holds relative to another. The mappings throw on Unknown, while the
 * classifiers just return false for it. Rows grow downward, so Top means one row less and Left
 * means one column less.
 */
using System;

namespace Rendario.Stitching.Types
{
	public static class AdjacentPositionExtensions
	{
		/// <summary>
		/// True only for Top and Bottom. Corners count as diagonal, not vertical.
		/// </summary>
		public static bool IsVerticalDirection(this AdjacentPosition location)
		{
			return location == AdjacentPosition.Top |
				location == AdjacentPosition.Bottom;
		}

		/// <summary>
		/// True only for Left and Right. Corners are not included.
		/// </summary>
		public static bool IsHorizontalDirection(this AdjacentPosition location)
		{
			return location == AdjacentPosition.Right |
				location == AdjacentPosition.Left;
		}

		/// <summary>
		/// True only for the four corners. Unknown and the orthogonal positions return false.
		/// </summary>
		public static bool IsDiagonalDirection(this AdjacentPosition location)
		{
			switch (location)
			{
				case AdjacentPosition.TopLeft:
				case AdjacentPosition.TopRight:
				case AdjacentPosition.BottomLeft:
				case AdjacentPosition.BottomRight:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Gives the same answer as IsDiagonalDirection under a second name.
		/// </summary>
		public static bool IsCornerPosition(this AdjacentPosition location)
		{
			return IsDiagonalDirection(location);
		}

		/// <summary>
		/// True for any position with a leftward part, so a corner counts toward both of its sides.
		/// IsRightwards, IsUpwards and IsDownwards follow the same pattern.
		/// </summary>
		public static bool IsLeftwards(this AdjacentPosition location)
		{
			switch (location)
			{
				case AdjacentPosition.Left:
				case AdjacentPosition.TopLeft:
				case AdjacentPosition.BottomLeft:
					return true;
				default:
					return false;
			}
		}

		public static bool IsRightwards(this AdjacentPosition location)
		{
			switch (location)
			{
				case AdjacentPosition.Right:
				case AdjacentPosition.TopRight:
				case AdjacentPosition.BottomRight:
					return true;
				default:
					return false;
			}
		}

		public static bool IsUpwards(this AdjacentPosition location)
		{
			switch (location)
			{
				case AdjacentPosition.Top:
				case AdjacentPosition.TopLeft:
				case AdjacentPosition.TopRight:
					return true;
				default:
					return false;
			}
		}

		public static bool IsDownwards(this AdjacentPosition location)
		{
			switch (location)
			{
				case AdjacentPosition.Bottom:
				case AdjacentPosition.BottomLeft:
				case AdjacentPosition.BottomRight:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Reflects through the centre tile: both the row and the column offset flip sign, so
		/// TopLeft becomes BottomRight. Unknown throws InvalidOperationException, and a value
		/// outside the named members falls to default and comes back unchanged.
		/// </summary>
		public static AdjacentPosition GetOpposite(this AdjacentPosition location)
		{
			switch (location)
			{
				case AdjacentPosition.Unknown:
					throw new InvalidOperationException("Cannot determine opposite of unknown position");
				case AdjacentPosition.Top:
					return AdjacentPosition.Bottom;
				case AdjacentPosition.Bottom:
					return AdjacentPosition.Top;
				case AdjacentPosition.Left:
					return AdjacentPosition.Right;
				case AdjacentPosition.Right:
					return AdjacentPosition.Left;
				case AdjacentPosition.TopLeft:
					return AdjacentPosition.BottomRight;
				case AdjacentPosition.TopRight:
					return AdjacentPosition.BottomLeft;
				case AdjacentPosition.BottomLeft:
					return AdjacentPosition.TopRight;
				case AdjacentPosition.BottomRight:
					return AdjacentPosition.TopLeft;
				default:
					return location;
			}
		}

		/// <summary>
		/// returns invert horizontal.
		/// Used to convert a position for a horizontally inverted tile.
		/// </summary>
		/// <param name="location"></param>
		/// <returns></returns>
		public static AdjacentPosition InvertHorizontally(this AdjacentPosition location)
		{
			// Mirrors across the vertical axis: only the column offset flips, so Top and Bottom
			// stay and TopLeft becomes TopRight. Unknown throws, and unnamed values return
			// unchanged.
			switch (location)
			{
				case AdjacentPosition.Unknown:
					throw new InvalidOperationException("Cannot determine opposite of unknown position");
				case AdjacentPosition.Top:
					return AdjacentPosition.Top;
				case AdjacentPosition.Bottom:
					return AdjacentPosition.Bottom;
				case AdjacentPosition.Left:
					return AdjacentPosition.Right;
				case AdjacentPosition.Right:
					return AdjacentPosition.Left;
				case AdjacentPosition.TopLeft:
					return AdjacentPosition.TopRight;
				case AdjacentPosition.TopRight:
					return AdjacentPosition.TopLeft;
				case AdjacentPosition.BottomLeft:
					return AdjacentPosition.BottomRight;
				case AdjacentPosition.BottomRight:
					return AdjacentPosition.BottomLeft;
				default:
					return location;
			}
		}

		/// <summary>
		/// Returns invert vertical.
		/// Used to convert a position for a vertical inverted tile.
		/// </summary>
		/// <param name="location"></param>
		/// <returns></returns>
		public static AdjacentPosition InvertVertically(this AdjacentPosition location)
		{
			// Mirrors across the horizontal axis: only the row offset flips, so Left and Right
			// stay and TopRight becomes BottomRight.
			switch (location)
			{
				case AdjacentPosition.Unknown:
					throw new InvalidOperationException("Cannot determine opposite of unknown position");
				case AdjacentPosition.Top:
					return AdjacentPosition.Bottom;
				case AdjacentPosition.Bottom:
					return AdjacentPosition.Top;
				case AdjacentPosition.Left:
					return AdjacentPosition.Left;
				case AdjacentPosition.Right:
					return AdjacentPosition.Right;
				case AdjacentPosition.TopLeft:
					return AdjacentPosition.BottomLeft;
				case AdjacentPosition.TopRight:
					return AdjacentPosition.BottomRight;
				case AdjacentPosition.BottomLeft:
					return AdjacentPosition.TopLeft;
				case AdjacentPosition.BottomRight:
					return AdjacentPosition.TopRight;
				default:
					return location;
			}
		}

		/// <summary>
		/// Enum.Parse here is case-sensitive. A null string throws ArgumentNullException and an
		/// unmatched name throws ArgumentException. A numeric string is accepted even when no
		/// member has that value, and IsValidPosition then rejects it.
		/// </summary>
		public static AdjacentPosition FromString(string stringRepresentation)
		{
			return (AdjacentPosition)Enum.Parse(typeof(AdjacentPosition), stringRepresentation);
		}

		/// <summary>
		/// True for exactly the eight named neighbor positions. Unknown and any value without a
		/// name return false.
		/// </summary>
		public static bool IsValidPosition(this AdjacentPosition position)
		{
			switch (position)
			{
				case AdjacentPosition.Left:
				case AdjacentPosition.TopLeft:
				case AdjacentPosition.Top:
				case AdjacentPosition.TopRight:
				case AdjacentPosition.Right:
				case AdjacentPosition.BottomRight:
				case AdjacentPosition.Bottom:
				case AdjacentPosition.BottomLeft:
					return true;
				default: return false;
			}
		}

		/// <summary>
		/// Gets relative position of a neighbor to the given tile.
		/// </summary>
		/// <param name="tile"></param>
		/// <param name="neighbor"></param>
		/// <returns>AdjacentPosition of the given neighbor, if it is a neighbor, or Unknown if it is not valid.</returns>
		public static AdjacentPosition GetPositioningOfNeighbor(Tile tile, Tile neighbor)
		{
			// Compares only the two tiles' row and column keys. Image and positioning data play no
			// part.
			return GetPositioningOfNeighbor(tile.TileKey, neighbor.TileKey);
		}

		/// <summary>
		/// Gets relative position of a neighbor to the given tile.
		/// </summary>
		/// <param name="tile"></param>
		/// <param name="neighbor"></param>
		/// <returns>AdjacentPosition of the given neighbor, if it is a neighbor, or Unknown if it is not valid.</returns>
		public static AdjacentPosition GetPositioningOfNeighbor(TileKey tile, TileKey neighbor)
		{
			// Stays Unknown unless the neighbor is exactly one step away in row, column or both.
			// The same key, or a key two or more steps away, returns Unknown.
			var position = AdjacentPosition.Unknown;
			if (neighbor.Row == tile.Row)
			{
				if (neighbor.Column == tile.Column + 1) position = AdjacentPosition.Right;
				if (neighbor.Column == tile.Column - 1) position = AdjacentPosition.Left;
			}
			if (neighbor.Column == tile.Column)
			{
				if (neighbor.Row == tile.Row + 1) position = AdjacentPosition.Bottom;
				if (neighbor.Row == tile.Row - 1) position = AdjacentPosition.Top;
			}
			// At most one assignment in these blocks can fire, because each one pairs a distinct
			// row offset with a distinct column offset. For a tile at row 3, column 5, a neighbor
			// at (2, 6) matches only here and gives TopRight. A neighbor at (3, 3) matches nothing
			// and gives Unknown.
			if (neighbor.Row == tile.Row - 1)
			{
				if (neighbor.Column == tile.Column + 1) position = AdjacentPosition.TopRight;
				if (neighbor.Column == tile.Column - 1) position = AdjacentPosition.TopLeft;
			}
			if (neighbor.Row == tile.Row + 1)
			{
				if (neighbor.Column == tile.Column + 1) position = AdjacentPosition.BottomRight;
				if (neighbor.Column == tile.Column - 1) position = AdjacentPosition.BottomLeft;
			}
			return position;
		}
	}
}
