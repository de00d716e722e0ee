/*
 * A bounded grid of tiles, stored sparsely in a dictionary keyed by row and column, one tile per
 * key, with every key inside the inclusive limits. Adds and lookups check those limits first.
 * Subsets and resized copies come from constructors that filter the source by new limits. Resize
 * and MoveTile change tile coordinates in place and then re-key the dictionary, because a tile's
 * key follows its current row and column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Rendario.Stitching.Types
{
	[DataContract]
	public class TileCollection : IEnumerable<Tile>
	{
		[DataMember]
		private int minimumRowIndex;
		[DataMember]
		private int minimumColumnIndex;
		[DataMember]
		private int maximumColumnIndex;
		[DataMember]
		private int maximumRowIndex;

		public int MinimumRowIndex
		{
			get { return minimumRowIndex; }
			private set { minimumRowIndex = value; }
		}

		public int MinimumColumnIndex
		{
			get { return minimumColumnIndex; }
			private set { minimumColumnIndex = value; }
		}

		public int MaximumColumnIndex
		{
			get { return maximumColumnIndex; }
			private set { maximumColumnIndex = value; }
		}

		public int MaximumRowIndex
		{
			get { return maximumRowIndex; }
			private set { maximumRowIndex = value; }
		}

		/// <summary>
		/// Zero-based: 4 rows and 3 columns give rows 0..3 and columns 0..2. Zero rows gives a
		/// maximum of -1, below the minimum of 0, so the limit check throws ArgumentException.
		/// </summary>
		public TileCollection(int numberOfRows, int numberOfColumns)
			: this(0, 0, numberOfRows - 1, numberOfColumns - 1)
		{
		}

		[DataMember(Name = "_innerCollection")]
		private readonly Dictionary<TileKey, Tile> innerCollection = new Dictionary<TileKey, Tile>();

		public TileCollection(int minRowIndex, int minColumnIndex, int maxRowIndex, int maxColumnIndex)
		{
			ThrowIfLimitsAreConflicting(minRowIndex, minColumnIndex, maxRowIndex, maxColumnIndex);
			MinimumRowIndex = minRowIndex;
			MinimumColumnIndex = minColumnIndex;
			MaximumRowIndex = maxRowIndex;
			MaximumColumnIndex = maxColumnIndex;
		}

		/// <summary>
		/// Adds the very same Tile objects as the source, not copies, keeping only those inside the
		/// new limits. The new limits need not lie within the source's.
		/// </summary>
		private TileCollection(TileCollection sourceCollection,
			int rowStart, int columnStart, int rowEnd, int columnEnd)
			: this(rowStart, columnStart, rowEnd, columnEnd)
		{
			foreach (Tile tile in sourceCollection)
			{
				if (IsRowColumnInRange(tile.Row, tile.Column))
				{
					innerCollection.Add(tile.TileKey, tile);
				}
			}
		}

		/// <summary>
		/// Turns the counts into inclusive ends: GetSubSet(1, 2, 3, 2) covers rows 1..3 and columns
		/// 2..3.
		/// </summary>
		public TileCollection GetSubSet(int rowStart, int columnStart,
			int numberOfRows, int numberOfColumns)
		{
			return new TileCollection(this, rowStart, columnStart,
				rowStart + numberOfRows - 1, columnStart + numberOfColumns - 1);
		}
		
		/// <summary>
		/// Takes columns before rows, the reverse of Resize, and leaves this collection untouched
		/// by moving copies. With 3 columns grown to 5 and left set, moveX is 2, so each copy
		/// shifts two columns right and columns 0 and 1 stay empty. Copies that land outside the
		/// new limits are dropped.
		/// </summary>
		public TileCollection CreateResizedCollection(
			int newColumns, int newRows, bool left, bool up)
		{
			var resizedCollection = new TileCollection(newRows, newColumns);
			int moveX = left ? (newColumns - (MaximumColumnIndex + 1)) : 0;
			int moveY = up ? (newRows - (MaximumRowIndex + 1)) : 0;
			foreach (Tile tile in this)
			{
				var newTile = new Tile(tile);
				newTile.Move(moveX, moveY);
				if (resizedCollection.IsRowColumnInRange(newTile.Row, newTile.Column))
					resizedCollection.Add(newTile);
			}
			return resizedCollection;
		}
		
		public int Count
		{
			get { return innerCollection.Count; }
		}

		/// <summary>
		/// Counts the cells the limits allow, not the tiles stored: rows 0..3 by columns 0..2 gives
		/// 12.
		/// </summary>
		public int MaximumCount
		{
			get { return NumberOfRows * NumberOfColumns; }
		}

		private int NumberOfRows
		{
			get { return MaximumRowIndex - MinimumRowIndex + 1; }
		}

		private int NumberOfColumns
		{
			get { return MaximumColumnIndex - MinimumColumnIndex + 1; }
		}

		/// <summary>
		/// Throws for a column outside the limits, then checks each row of that column for a stored
		/// key.
		/// </summary>
		public int CountInColumn(int column)
		{
			ThrowIfColumnOutOfRange(column);
			int count = 0;
			for (int rowNr = MinimumRowIndex; rowNr <= MaximumRowIndex; rowNr++)
			{
				if (innerCollection.ContainsKey(new TileKey(rowNr, column)))
					count++;
			}
			return count;
		}

		public int CountInRow(int row)
		{
			ThrowIfRowOutOfRange(row);
			int count = 0;
			for (int columnNr = MinimumColumnIndex; columnNr <= MaximumColumnIndex; columnNr++)
			{
				if (innerCollection.ContainsKey(new TileKey(row, columnNr)))
					count++;
			}
			return count;
		}

		/// <summary>
		/// Works in place on zero-based counts. With 4 rows and up set, shrinking to 2 rows sets
		/// minRow to 2 and moveY to -2. Rows 0 and 1 are removed, rows 2 and 3 move to 0 and 1, and
		/// the maximum row becomes 1. Growing with up or left shifts every tile down or right by
		/// the difference.
		/// </summary>
		public void Resize(int newRows, int newColumns, bool left, bool up)
		{
			int minRow = 0, maxRow = MaximumRowIndex;
			int minColumn = 0, maxColumn = MaximumColumnIndex;
			int moveX = left ? newColumns - NumberOfColumns : 0;
			int moveY = up ? newRows - NumberOfRows : 0;
			if (newRows < NumberOfRows)
			{
				if (up)
					minRow = NumberOfRows - newRows;
				else
					maxRow = newRows - 1;
			}
			if (newColumns < NumberOfColumns)
			{
				if (left)
					minColumn = NumberOfColumns - newColumns;
				else
					maxColumn = newColumns - 1;
			}
			// Removal runs over a copied key list, because a dictionary can't be changed while its
			// Keys are being enumerated.
			var allKeys = innerCollection.Keys.ToList();
			for (int i = allKeys.Count - 1; i >= 0; i--)
			{
				if (allKeys[i].Column > maxColumn || allKeys[i].Row > maxRow ||
					allKeys[i].Column < minColumn || allKeys[i].Row < minRow)
				{
					innerCollection.Remove(allKeys[i]);
				}
			}
			var keptTiles = innerCollection.Values.ToList();
			// The dictionary is cleared before re-adding, because moved tiles get new keys that
			// could collide with tiles not yet moved.
			innerCollection.Clear();
			foreach (Tile tile in keptTiles)
			{
				tile.Move(moveX, moveY);
				innerCollection.Add(tile.TileKey, tile);
			}
			MaximumColumnIndex = newColumns - 1;
			MaximumRowIndex = newRows - 1;
		}

		/// <summary>
		/// Returns false when no tile sits at the old key. It also returns false when the key is
		/// unchanged and the file name is the same; an unchanged key with a new name only renames.
		/// </summary>
		public bool MoveTile(int oldRow, int oldColumn, string oldFilename,
			int newRow, int newColumn, string newFilename)
		{
			var oldKey = new TileKey(oldRow, oldColumn);
			var newKey = new TileKey(newRow, newColumn);
			if (!innerCollection.ContainsKey(oldKey))
				return false;
			Tile movingTile = innerCollection[oldKey];
			if (oldKey == newKey)
			{
				if (oldFilename != newFilename)
				{
					movingTile.ImageFileName = newFilename;
					return true;
				}
				return false;
			}
			// Any tile already at the target cell is removed and discarded; otherwise the Add
			// below would throw on the duplicate key.
			if (innerCollection.ContainsKey(newKey))
			{
				innerCollection.Remove(newKey);
			}
			movingTile.Move(newColumn - oldColumn, newRow - oldRow);
			movingTile.ImageFileName = newFilename;
			innerCollection.Remove(oldKey);
			innerCollection.Add(newKey, movingTile);
			return true;
		}

		public Tile this[TileKey tileKey]
		{
			get { return TileAt(tileKey); }
		}

		public Tile this[int row, int column]
		{
			get { return TileAt(row, column); }
		}

		/// <summary>
		/// Outside the limits this throws ArgumentOutOfRangeException. Inside the limits with no
		/// tile stored, the dictionary indexer throws KeyNotFoundException.
		/// </summary>
		public Tile TileAt(TileKey tileKey)
		{
			ThrowIfTileKeyOutOfRange(tileKey);
			return innerCollection[tileKey];
		}

		public Tile TileAt(int row, int column)
		{
			return TileAt(new TileKey(row, column));
		}

		public Tile FirstTile
		{
			get
			{
				// First and Last throw InvalidOperationException when the iterator yields no
				// tiles.
				return TileCollectionExtension.GetRowByRowIterator(this).First();
			}
		}

		public Tile LastTile
		{
			get
			{
				return TileCollectionExtension.GetRowByRowIterator(this).Last();
			}
		}

		public void Clear()
		{
			innerCollection.Clear();
		}

		/// <summary>
		/// Rejects null and out-of-range tiles. A tile whose key is already taken makes the
		/// dictionary throw ArgumentException.
		/// </summary>
		public void Add(Tile tile)
		{
			ThrowIfNullTile(tile);
			ThrowIfTileKeyOutOfRange(tile.TileKey);
			innerCollection.Add(tile.TileKey, tile);
		}

		public void AddMultiple(params Tile[] tiles)
		{
			foreach (var tile in tiles)
				Add(tile);
		}

		public void AddRange(IEnumerable<Tile> tiles)
		{
			foreach (var tile in tiles)
				Add(tile);
		}

		public bool RemoveAt(int row, int column)
		{
			return RemoveAt(new TileKey(row, column));
		}

		public bool RemoveAt(TileKey tileKey)
		{
			if (!IsRowColumnInRange(tileKey.Row, tileKey.Column))
				return false;
			if (!innerCollection.ContainsKey(tileKey))
				return false;
			innerCollection.Remove(tileKey);
			return true;
		}

		public bool HasTileAt(TileKey tileKey)
		{
			if (!IsRowColumnInRange(tileKey.Row, tileKey.Column))
				return false;
			return innerCollection.ContainsKey(tileKey);
		}

		public bool HasTileAt(int row, int column)
		{
			return HasTileAt(new TileKey(row, column));
		}

		public bool HasTile(Tile tile)
		{
			ThrowIfNullTile(tile);
			if (!IsRowColumnInRange(tile.Row, tile.Column))
				return false;
			if (!innerCollection.ContainsKey(tile.TileKey))
				return false;
			// Compares by reference, so a copy sitting at the same cell returns false.
			return ReferenceEquals(innerCollection[tile.TileKey], tile);
		}

		public bool IsRowInRange(int rowNr)
		{
			return rowNr >= MinimumRowIndex && rowNr <= MaximumRowIndex;
		}
		
		public bool IsColumnInRange(int columnNr)
		{
			return columnNr >= MinimumColumnIndex && columnNr <= MaximumColumnIndex;
		}
		
		public bool IsRowColumnInRange(int rowNr, int columnNr)
		{
			return IsRowInRange(rowNr) && IsColumnInRange(columnNr);
		}

		public bool IsTileKeyInRange(TileKey tileKey)
		{
			return IsRowColumnInRange(tileKey.Row, tileKey.Column);
		}
		
		/// <summary>
		/// Yields tiles in the dictionary's order, which is not tied to row or column order.
		/// </summary>
		public System.Collections.Generic.IEnumerator<Tile> GetEnumerator()
		{
			return innerCollection.Values.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return innerCollection.Values.GetEnumerator();
		}

		private void ThrowIfColumnOutOfRange(int column)
		{
			if (!IsColumnInRange(column))
				throw new ArgumentOutOfRangeException("column", "Column exceeds allowed boundaries of tile collection");
		}

		private void ThrowIfRowOutOfRange(int row)
		{
			if (!IsRowInRange(row))
				throw new ArgumentOutOfRangeException("row", "Row exceeds allowed boundaries of tile collection");
		}

		private void ThrowIfTileKeyOutOfRange(TileKey tileKey)
		{
			if (!IsTileKeyInRange(tileKey))
				throw new ArgumentOutOfRangeException("tileKey", "Specified row and column exceed the allowed limits for this collection.");
		}

		private static void ThrowIfNullTile(Tile tile)
		{
			if (tile == null)
				throw new ArgumentNullException("tile", "Tile cannot be null");
		}

		private static void ThrowIfLimitsAreConflicting(int minRowIndex, int minColumnIndex, int maxRowIndex, int maxColumnIndex)
		{
			if (minRowIndex > maxRowIndex)
				throw new ArgumentException("minRowIndex cannot be bigger than maxRowIndex");
			if (minColumnIndex > maxColumnIndex)
				throw new ArgumentException("minColumnIndex cannot be bigger than maxColumnIndex");
		}
	}
}
