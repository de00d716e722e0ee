using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml;
using System.IO;

namespace Rendario.Stitching.Types
{
	/// <summary>
	/// Stores properties about a set of tiles
	/// </summary>
	[DataContract(IsReference = true)]
	public class TileSet
	{
		/// <summary>
		/// Row and column are formatted as three-digit numbers. CreateTileFileName passes them
		/// 1-based, so row 0, column 4 gives "Tile_001_005.tif".
		/// </summary>
		public static string DefaultTileFileNameFormat = "Tile_{0:000}_{1:000}.tif";

		/// <summary>
		/// Number of tile rows
		/// </summary>
		[DataMember(Name = "_rows")]
		int rows = 1;
		public int Rows { get { return rows; } }

		/// <summary>
		/// Number of tile columns
		/// </summary>
		[DataMember(Name = "_columns")]
		int columns = 1;
		public int Columns { get { return columns; } }

		/// <summary>
		/// One tile's overlap (as a fraction between 0 and 1) with its horizontal neighbors
		/// </summary>
		[DataMember(Name = "_overlapX")]
		double overlapX;
		public double OverlapX
		{
			get
			{
				return overlapX;
			}
			set
			{
				ThrowIfFractionOutOfRange(value, "OverlapX");
				overlapX = value;
			}
		}

		/// <summary>
		/// One tile's overlap (as a fraction between 0 and 1) with its vertical neighbors
		/// </summary>
		[DataMember(Name = "_overlapY")]
		double overlapY;
		public double OverlapY
		{
			get
			{
				return overlapY;
			}
			set
			{
				ThrowIfFractionOutOfRange(value, "OverlapY");
				overlapY = value;
			}
		}

		/// <summary>
		/// Size of tile image in pixels
		/// </summary>
		[DataMember]
		public Size TileSize { get; set; }

		/// <summary>
		/// Indicates whether the image of each tile have the same size
		/// </summary>
		[DataMember]
		public bool HasUniformTileSizes { get; set; }

		/// <summary>
		/// Indicates whether there are tiles defined for every
		/// row X column coordinate
		/// </summary>
		public bool IsSparse
		{
			get
			{
				// True whenever any grid position has no tile, e.g. a 2 x 3 set holding 5 tiles.
				// It reads the fields, so it follows Resize.
				return rows * columns != tileCollection.Count;
			}
		}

		/// <summary>
		/// Folder location of tile images
		/// </summary>
		[DataMember]
		public string TileImageFolder { get; set; }

		/// <summary>
		/// The explicit Name values fix the XML element names. Renaming a field keeps existing
		/// files readable, but changing a Name does not.
		/// </summary>
		[DataMember(Name = "_tileCollection")]
		private TileCollection tileCollection;

		/// <summary>
		/// Returns tile collection of tile set
		/// </summary>
		public TileCollection Tiles
		{
			get { return tileCollection; }
		}

		/// <summary>
		/// Returns the maximum number of tiles that a tile set may contain, 
		/// which is equal to rows x columns
		/// </summary>
		public int MaximumCount
		{
			get { return Rows * Columns; }
		}

		/// <summary>
		/// Returns the number of tiles in the collection
		/// </summary>
		public int Count { get { return tileCollection.Count; } }

		/// <summary>
		/// Initializes a TileSet with one row and one column.
		/// No overlap, HasUniformTileSizes is true and TileSize = Size.Empty
		/// </summary>
		public TileSet()
			: this(1, 1, 0, 0, Size.Empty)
		{
		}

		/// <summary>
		/// Initializes a TileSet with specified row and column counts.
		/// No overlap, HasUniformTileSizes is true and TileSize = Size.Empty
		/// </summary>
		public TileSet(int rows, int columns)
			: this(rows, columns, 0, 0, Size.Empty)
		{
		}

		/// <summary>
		/// Initializes a TileSet with specified row and column counts and specified overlap.
		/// HasUniformTileSizes is true and TileSize = Size.Empty
		/// </summary>
		public TileSet(int rows, int columns, double overlap)
			: this(rows, columns, overlap, overlap, Size.Empty)
		{
		}

		/// <summary>
		/// Initializes a TileSet with specified row and column counts, overlaps and tile size.
		/// </summary>
		public TileSet(int rows, int columns, double overlapX, double overlapY, Size tileSize)
		{
			// Validate arguments
			ThrowIfSmallerThanOne(columns, "columns");
			// Runs after the columns check, so when both counts are below 1 the exception names
			// columns.
			ThrowIfSmallerThanOne(rows, "rows");
			ThrowIfFractionOutOfRange(overlapX, "overlapX");
			ThrowIfFractionOutOfRange(overlapY, "overlapY");

			// Set fields
			HasUniformTileSizes = true;
			this.columns = columns;
			this.rows = rows;
			this.overlapX = overlapX;
			this.overlapY = overlapY;
			TileSize = tileSize;

			// Create tile collection
			tileCollection = new TileCollection(rows, columns);
		}

		/// <summary>
		/// Returns a new set with specified number of columns and rows
		/// </summary>
		/// <param name="newColumns">Number of columns of the new set</param>
		/// <param name="newRows">Number of rows of the new set</param>
		/// <param name="left">
		/// Specifies that the new rows and columns should be 
		/// added to the left (left=true) or right (left=false) in the new tileset
		/// </param>
		/// <param name="up">
		/// Specifies that the new rows and columns should be 
		/// added to the top (up = true) or bottom(up=false) in the new tileset
		/// </param>
		/// <returns>Fresh new TileSet with specified sizes and the tiles of this set</returns>
		public TileSet CreateResizedSet(int newColumns, int newRows, bool left, bool up)
		{
			// The constructor takes rows before columns, the reverse of this method's parameter
			// order.
			TileSet newSet = new TileSet(newRows, newColumns, overlapX, overlapY, TileSize);

			// Copy tile collection
			TileCollection newCollection = tileCollection.CreateResizedCollection(newColumns, newRows, left, up);
			// Replaces the constructor's empty collection with the resized one, so the new set's
			// grid and tiles come from CreateResizedCollection.
			newSet.tileCollection = newCollection;

			// Copy the other members
			newSet.TileSize = TileSize;
			newSet.HasUniformTileSizes = HasUniformTileSizes;
			newSet.TileImageFolder = TileImageFolder;
			return newSet;
		}

		/// <summary>
		/// Returns a TileSet with same row/column count, overlaps and tile size as
		/// the original, but with an empty tile collection.
		/// 
		/// Use this to easily store transformation result in a seperate set.
		/// </summary>
		public TileSet CreateEmptyCopy()
		{
			// The new collection takes this collection's index bounds, which need not start at 0
			// (e.g. for a set made by CreateSubSet). The initializer runs after the constructor,
			// so the overlap setters validate again.
			return new TileSet(this.Rows, this.Columns)
			{
				OverlapX = this.OverlapX,
				OverlapY = this.OverlapY,
				HasUniformTileSizes = this.HasUniformTileSizes,
				TileImageFolder = this.TileImageFolder,
				TileSize = this.TileSize,
				tileCollection = new TileCollection(
					this.tileCollection.MinimumRowIndex,
					this.tileCollection.MinimumColumnIndex,
					this.tileCollection.MaximumRowIndex,
					this.tileCollection.MaximumColumnIndex)
			};
		}

		/// <summary>
		/// Creates a copy of the current tileset with the same properties,
		/// but without the FFT's. So use this method to create a copy of the
		/// original tileset after performing a layout transformation
		/// To create an empty tileset with the same properties, use CreateEmptyCopy.
		/// </summary>
		/// <returns>A tile set with the same settings and transformation, but 
		/// without stage position and calculated overlap</returns>
		public TileSet CreateCopy()
		{
			TileSet result = new TileSet(this.Rows, this.Columns);
			result.OverlapX = this.OverlapX;
			result.OverlapY = this.OverlapY;
			result.HasUniformTileSizes = this.HasUniformTileSizes;
			result.TileImageFolder = this.TileImageFolder;
			result.TileSize = this.TileSize;
			result.tileCollection = new TileCollection(
				this.tileCollection.MinimumRowIndex, this.tileCollection.MinimumColumnIndex,
				this.tileCollection.MaximumRowIndex, this.tileCollection.MaximumColumnIndex);

			// Only positions that hold a tile are copied, so a sparse set stays sparse. Each copy
			// is bound to result rather than to this set.
			CopyTiles(this, result, this.tileCollection.MinimumRowIndex, this.tileCollection.MaximumRowIndex,
				this.tileCollection.MinimumColumnIndex, this.tileCollection.MaximumColumnIndex);

			return result;
		}

		/// <summary>
		/// Creates a tileset with the same properties as the current tileset,
		/// containing copies of the tiles within the specified row and column range.
		/// </summary>
		/// <returns>A tile set covering the specified rows and columns</returns>
		public TileSet CreateSubSet(int startRow, int startColumn, int endRow, int endColumn)
		{
			// Bounds are checked against this set's collection, so the indices are absolute rather
			// than relative to 0.
			if (!this.tileCollection.IsRowInRange(startRow))
			{
				throw new ArgumentOutOfRangeException("startRow");
			}
			if (!this.tileCollection.IsRowInRange(endRow))
			{
				throw new ArgumentOutOfRangeException("endRow");
			}
			if (!this.tileCollection.IsColumnInRange(startColumn))
			{
				throw new ArgumentOutOfRangeException("startColumn");
			}
			if (!this.tileCollection.IsColumnInRange(endColumn))
			{
				throw new ArgumentOutOfRangeException("endColumn");
			}

			// Bounds are inclusive: rows 2 to 4 give 3 rows. An end before its start gives a count
			// below 1, which the constructor rejects.
			int rows = (endRow - startRow) + 1;
			int columns = (endColumn - startColumn) + 1;

			TileSet result = new TileSet(rows, columns);
			result.OverlapX = this.OverlapX;
			result.OverlapY = this.OverlapY;
			result.HasUniformTileSizes = this.HasUniformTileSizes;
			result.TileImageFolder = this.TileImageFolder;
			result.TileSize = this.TileSize;
			// The collection keeps the original index bounds instead of starting at 0.
			result.tileCollection = new TileCollection(startRow, startColumn, endRow, endColumn);

			CopyTiles(this, result, startRow, endRow, startColumn, endColumn);

			return result;
		}

		// Copies tiles also creating new tiles that belongs to the new tileSet
		private void CopyTiles(TileSet original, TileSet target,
			int startRow, int endRow, int startColumn, int endColumn)
		{
			for (int row = startRow; row <= endRow; row++)
			{
				for (int col = startColumn; col <= endColumn; col++)
				{
					if (original.HasTile(row, col))
					{
						Tile newTile = new Tile(original.Tiles[row, col], target);
						target.tileCollection.Add(newTile);
					}
				}
			}
		}

		/// <summary>
		/// Creates a new tileset where the row and column and width and height 
		/// of the ROI is known
		/// </summary>
		/// <param name="rows">Number of rows</param>
		/// <param name="columns">Number of columns</param>
		/// <param name="tileImageSize">Size in pixel of tile image</param>
		/// <returns>The new tile set, filled with a tile for each row and column</returns>
		public static TileSet CreateFilledTileSet(int rows, int columns, Size tileImageSize)
		{
			// No folder is set, and the default file name pattern is used.
			return CreateFilledTileSet(rows, columns, tileImageSize, null, DefaultTileFileNameFormat);
		}

		/// <summary>
		/// Creates a new tileset where the row and column and width and height 
		/// of the ROI is known
		/// </summary>
		/// <param name="rows">Number of rows</param>
		/// <param name="columns">Number of columns</param>
		/// <param name="tileImageSize">Size in pixel of tile image</param>
		/// <param name="tileImageFolder">Folder to search for the tile images</param>
		/// <param name="tileFilenameFormat">Tile filename format to derive from row and column</param>
		/// <returns>The new tile set, filled with a tile for each row and column</returns>
		public static TileSet CreateFilledTileSet(int rows, int columns, Size tileImageSize,
			string tileImageFolder, string tileFilenameFormat)
		{
			// Counts below 1 throw here, before any tile is created.
			TileSet result = new TileSet(rows, columns);
			result.TileSize = tileImageSize;
			result.TileImageFolder = tileImageFolder;

			// Indices are 0-based and file names 1-based. A 3 x 2 set gets 6 tiles, the last named
			// "Tile_003_002.tif" with the default format.
			for (int i = 0; i < rows; i++)
			{
				for (int j = 0; j < columns; j++)
				{
					string filename = CreateTileFileName(tileFilenameFormat, i, j);
					result.Tiles.Add(new Tile(i, j, tileImageSize, filename, result));
				}
			}

			return result;
		}

		/// <summary>
		/// Creates a new tileset where the row and column and width and height 
		/// of the ROI is known
		/// </summary>
		/// <param name="rows">Number of rows</param>
		/// <param name="columns">Number of columns</param>
		/// <param name="tileImageSize">Size in pixel of tile image</param>
		/// <param name="tileImageFolder">Folder to search for the tile images</param>
		/// <returns>The new tile set without tiles</returns>
		public static TileSet CreateEmptyTileSet(int rows, int columns, Size tileImageSize,
			string tileImageFolder)
		{
			TileSet result = new TileSet(rows, columns);
			result.TileSize = tileImageSize;
			result.TileImageFolder = tileImageFolder;

			return result;
		}

		private static string CreateTileFileName(string tileFilenameFormat, int row, int col)
		{
			// Adds 1 so file names count from 1 while tile indices count from 0.
			return String.Format(tileFilenameFormat, row + 1, col + 1);
		}

		/// <summary>
		/// Adds a tile at the specified row and column
		/// </summary>
		/// <remarks>
		/// The tile will be initialized with the tile size of the tile set, 
		/// and a tile filename consisting of row and column
		/// </remarks>
		/// <param name="row">Row index</param>
		/// <param name="column">Column index</param>
		/// <returns>The new tile</returns>
		public Tile AddNewTile(int row, int column)
		{
			// Always uses DefaultTileFileNameFormat, not a format given to CreateFilledTileSet.
			Tile newTile = new Tile(row, column, TileSize, CreateTileFileName(DefaultTileFileNameFormat, row, column), this);
			newTile.ImageSize = TileSize;
			Tiles.Add(newTile);
			return newTile;
		}

		/// <summary>
		/// Add or update a tile
		/// </summary>
		/// <param name="row">Tile row</param>
		/// <param name="column">Tile column</param>
		/// <param name="tileImageSize">Tile width and height</param>
		public Tile AddOrUpdateTile(int row, int column, System.Drawing.Size tileImageSize, string tileImageName, string tileImageFullPath)
		{
			TileKey tileKey = new TileKey(row, column);

			Tile tile = null;
			if (tileCollection.HasTileAt(tileKey))
			{
				tile = tileCollection[tileKey];
				string oldImageFileName = tile.ImageFileName;
				// The name is changed before ImageFileFullPath is read, so the comparison uses the
				// full path that the new name yields.
				tile.ImageFileName = tileImageName;
				if (tile.ImageFileFullPath != tileImageFullPath)
				{
					// The old name is put back before throwing, so a failed call leaves the tile
					// as it was. The size is only updated once the path matches.
					tile.ImageFileName = oldImageFileName;
					throw new InvalidDataException(String.Format("Image file path '{0}' doesn't match tile set's image folder '{1}'", tileImageFullPath, TileImageFolder));
				}
				tile.ImageSize = tileImageSize;
			}
			else
			{
				// A new tile takes the given size and name; tileImageFullPath is not compared on
				// this path.
				tile = new Tile(row, column, tileImageSize, tileImageName, this);
				tileCollection.Add(tile);
			}
			return tile;
		}

		/// <summary>
		/// Resizes the tileset by the specified number of columns and rows, 
		/// conserving the ordering of the existing tiles
		/// </summary>
		/// <param name="newRows">Number of rows</param>
		/// <param name="newColumns">Number of columns</param>
		/// <param name="left">Specifies that the new rows and columns should be added to the 
		/// left (left=true) or right (left=false)</param>
		/// <param name="up">Specifies that the new rows and columns should be added to the 
		/// top (up=true) or bottom (up=false). Note that the row/column ordering of present
		/// tile keys is preserved.</param>
		public void Resize(int newRows, int newColumns, bool left, bool up)
		{
			// The collection is resized first, so if it throws, rows and columns keep their old
			// values. This method takes rows before columns, unlike CreateResizedSet.
			tileCollection.Resize(newRows, newColumns, left, up);

			this.columns = newColumns;
			this.rows = newRows;
		}

		/// <summary>
		/// Changes the tile key of the tile
		/// </summary>
		/// <param name="oldRow"></param>
		/// <param name="oldColumn"></param>
		/// <param name="newRow"></param>
		/// <param name="oldFilename">Filename of the tile corresponding to the old row and column</param>
		/// <param name="newColumn"></param>
		/// <param name="newFilename">Filename of the tile corresponding to the new row and column</param>
		/// <returns>Returns true if move succeeded, else false</returns>
		public bool MoveTile(int oldRow, int oldColumn, string oldFilename, int newRow, int newColumn, string newFilename)
		{
			return tileCollection.MoveTile(oldRow, oldColumn, oldFilename, newRow, newColumn, newFilename);
		}

		/// <summary>
		/// Indicates whether there is a tile
		/// in the tile set at the specified row and column
		/// </summary>
		/// <param name="row">Row index</param>
		/// <param name="column">Column index</param>
		/// <returns>True if the tile has been set</returns>
		public bool HasTile(int row, int column)
		{
			return tileCollection.HasTileAt(row, column);
		}

		/// <summary>
		/// Returns a tile at the specified row and column
		/// </summary>
		/// <param name="row">Row index</param>
		/// <param name="column">Column index</param>
		/// <returns>Tile</returns>
		public Tile GetTile(int row, int column)
		{
			return tileCollection[row, column];
		}

		/// <summary>
		/// Returns a tile with a specified tile key
		/// </summary>
		/// <param name="tileKey"></param>
		public Tile GetTile(TileKey tileKey)
		{
			return tileCollection[tileKey.Row, tileKey.Column];
		}

		/// <summary>
		/// Creates and returns an iterator that iterates over all tiles in a row.
		/// </summary>
		/// <param name="rowIndex">The index of the row to iterate over</param>
		public TileSetIterator GetRow(int rowIndex)
		{
			return this.tileCollection.GetRowIterator(rowIndex);
		}

		/// <summary>
		/// Create and returns an iterator over all tiles in a column
		/// </summary>
		/// <param name="columnIndex">The index of the column to iterate over</param>
		/// <returns>A tilesetiterator that iterates over all tiles in the column</returns>
		public TileSetIterator GetColumn(int columnIndex)
		{
			return this.tileCollection.GetColumnIterator(columnIndex);
		}

		/// <summary>
		/// Indicates whether a tile has a neighbor at the specified location
		/// </summary>
		/// <param name="tile">Reference tile</param>
		/// <param name="neighborLocation">Location relative to reference tile to check for a tile</param>
		/// <returns>True if there is a neighbor at the specified location</returns>
		public bool HasNeighbor(Tile tile, AdjacentPosition neighborLocation)
		{
			TileKey neighborKey = TileKey.GetNeighborKey(tile.TileKey, neighborLocation);
			// Keys outside the collection's bounds give false without asking the collection for a
			// tile.
			if (!IsTileKeyInRange(neighborKey))
			{
				return false;
			}
			return tileCollection.HasTileAt(neighborKey);
		}

		/// <summary>
		/// Returns a neighbor at the specified relative position, or throws an exception
		/// if there is no tile at that position
		/// </summary>
		/// <param name="tile"></param>
		/// <param name="neighborLocation"></param>
		/// <returns></returns>
		public Tile GetNeighbor(Tile tile, AdjacentPosition neighborLocation)
		{
			TileKey neighborKey = TileKey.GetNeighborKey(tile.TileKey, neighborLocation);
			// Out-of-range keys and empty positions throw with different messages, so an edge tile
			// can be told apart from a gap in a sparse set.
			if (!IsTileKeyInRange(neighborKey))
			{
				throw new ArgumentException(String.Format("Tile index for the {0} neighbor of {1} is out of range", neighborLocation, tile));
			}
			if (!tileCollection.HasTileAt(neighborKey))
			{
				throw new ArgumentException(String.Format("No {0} neighbor tile exists for tile {1}", neighborLocation, tile));
			}
			return tileCollection[neighborKey];
		}

		/// <summary>
		/// Tries to retrieve a neighbour a t the specified position.
		/// If no tile can be found there, or the position is out of bounds,
		/// null is returned.
		/// </summary>
		/// <param name="tile"></param>
		/// <param name="neighborLocation"></param>
		/// <returns></returns>
		public Tile TryGetNeighbor(Tile tile, AdjacentPosition neighborLocation)
		{
			TileKey neighborKey = TileKey.GetNeighborKey(tile.TileKey, neighborLocation);
			if (!IsTileKeyInRange(neighborKey))
			{
				return null;
			}
			if (!tileCollection.HasTileAt(neighborKey))
			{
				return null;
			}
			return tileCollection[neighborKey];
		}

		public NeighborTileCollection GetNeighbors(Tile tile, params AdjacentPosition[] neighborsToInclude)
		{
			// This is null only when a caller passes null explicitly. An empty argument list gives
			// a collection without neighbors.
			if (neighborsToInclude == null)
			{
				throw new ArgumentNullException("neighborsToInclude");
			}
			NeighborTileCollection neighbors = new NeighborTileCollection(tile);
			foreach (AdjacentPosition location in neighborsToInclude)
			{
				AddNeigborIfExisting(tile, location, neighbors);
			}
			return neighbors;
		}

		public NeighborTileCollection GetAllNeighbors(Tile tile)
		{
			NeighborTileCollection neighbors = new NeighborTileCollection(tile);
			// Positions outside the bounds or without a tile are skipped. The result holds 0 to 8
			// neighbors, e.g. at most 3 for a corner tile.
			AddNeigborIfExisting(tile, AdjacentPosition.Left, neighbors);
			AddNeigborIfExisting(tile, AdjacentPosition.Right, neighbors);
			AddNeigborIfExisting(tile, AdjacentPosition.Top, neighbors);
			AddNeigborIfExisting(tile, AdjacentPosition.Bottom, neighbors);
			AddNeigborIfExisting(tile, AdjacentPosition.TopLeft, neighbors);
			AddNeigborIfExisting(tile, AdjacentPosition.TopRight, neighbors);
			AddNeigborIfExisting(tile, AdjacentPosition.BottomLeft, neighbors);
			AddNeigborIfExisting(tile, AdjacentPosition.BottomRight, neighbors);
			return neighbors;
		}

		private void AddNeigborIfExisting(Tile tile, AdjacentPosition neighborLocation, NeighborTileCollection neighborTiles)
		{
			TileKey neighborKey = TileKey.GetNeighborKey(tile.TileKey, neighborLocation);
			if (IsTileKeyInRange(neighborKey))
			{
				if (tileCollection.HasTileAt(neighborKey))
				{
					neighborTiles.Add(neighborLocation, GetTile(neighborKey));
				}
			}
		}

		/// <summary>
		/// Resets the positions of all tiles
		/// </summary>
		public void ResetTilePositions()
		{
			foreach (Tile tile in Tiles)
			{
				tile.ResetPosition();
			}
		}

		/// <summary>
		/// Returns a tile set with copies of the tiles present in the cover,
		/// each using the image filename specified by the cover
		/// </summary>
		/// <param name="tileSetCover">Tile keys and filenames to apply</param>
		/// <returns>Transformed tile set</returns>
		public TileSet ApplyCover(TileSetImageCover tileSetCover)
		{
			// The result has this set's bounds but no tiles. Only keys present both here and in
			// the cover, with a non-null filename, are copied.
			TileSet croppedTiles = CreateEmptyCopy();

			foreach (TileImageCover tileImageCover in tileSetCover)
			{
				if (Tiles.HasTileAt(tileImageCover.TileKey))
				{
					Tile tileFromCover = Tiles[tileImageCover.TileKey];
					if (tileFromCover != null && tileImageCover.Filename != null)
					{
						// Make crop
						Tile croppedTile = new Tile(tileFromCover, croppedTiles);
						croppedTiles.Tiles.Add(croppedTile);
						// Only the filename is replaced by the cover's; everything else comes from
						// copying the original tile.
						croppedTile.ImageFileName = tileImageCover.Filename;
					}
				}
			}
			return croppedTiles;
		}

		public TileSetImageCover GetCover()
		{
			TileSetImageCover cover = new TileSetImageCover();
			foreach (Tile tile in this.Tiles)
			{
				// One entry per existing tile, so ApplyCover(GetCover()) gives copies of all tiles
				// with their current filenames, as long as none is null.
				cover.Set(tile.TileKey, tile.ImageFileName);
			}
			return cover;
		}

		/// <summary>
		/// Indicates whether a row index is in range of the tile set
		/// </summary>
		/// <param name="rowNr">Row index</param>
		/// <returns>True if the row index is in range</returns>
		public bool IsRowInRange(int rowNr)
		{
			return tileCollection.IsRowInRange(rowNr);
		}

		/// <summary>
		/// Indicates whether a column index is in range of the tile set
		/// </summary>
		/// <param name="columnNr">Column index</param>
		/// <returns>True if the column index is in range</returns>
		public bool IsColumnInRange(int columnNr)
		{
			return tileCollection.IsColumnInRange(columnNr);
		}

		public bool IsTileKeyInRange(TileKey tileKey)
		{
			return tileCollection.IsTileKeyInRange(tileKey);
		}

		private static void ThrowIfSmallerThanOne(int param, string paramName)
		{
			if (param < 1)
			{
				throw new ArgumentOutOfRangeException(paramName, String.Format("{0} cannot be smaller than 1", paramName));
			}
		}

		private static void ThrowIfFractionOutOfRange(double param, string paramName)
		{
			// The magnitude is compared, so values whose absolute value is at most 1 pass, both
			// ends included.
			param = Math.Abs(param);
			if (param < 0 || param > 1)
			{
				throw new ArgumentOutOfRangeException(paramName, String.Format("{0} should fall be value between 0 and 1", paramName));
			}
		}

		#region Various

		#region XML (serialization)

		/// <summary>
		/// The root name and namespace given to the serializer must match those in LoadFromXml, or
		/// files written here cannot be read back.
		/// </summary>
		public static void SaveToXml(TileSet tileset, string fileName)
		{
			// Serializing
			DataContractSerializer ser = new DataContractSerializer
				(typeof(TileSet), "TileSet", "Rendario.Stitching.Types");

			// CreateNew throws IOException when the file already exists, so an existing file is
			// never overwritten.
			using (FileStream fs = new FileStream(fileName, FileMode.CreateNew, FileAccess.ReadWrite))
			{
				// Save to xml
				XmlWriterSettings xmlSettings = new XmlWriterSettings
				{ Indent = true, IndentChars = "   " };
				// The writer is disposed before the stream closes, so buffered XML is flushed into
				// the file first.
				using (XmlWriter writer = XmlWriter.Create(fs, xmlSettings))
				{
					ser.WriteObject(writer, tileset);
				}
				fs.Close();
			}
		}

		/// <summary>
		/// Reads a settings file, written with SaveToXml
		/// </summary>
		/// <param name="fileName"></param>
		public static TileSet LoadFromXml(string fileName)
		{
			// Deserializing
			DataContractSerializer ser = new DataContractSerializer(
				typeof(TileSet), "TileSet", "Rendario.Stitching.Types");
			TileSet tileSet = null;

			using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
			{
				// Skips the indentation whitespace that SaveToXml writes.
				XmlReaderSettings xmlSettings = new XmlReaderSettings { IgnoreWhitespace = true };
				using (XmlReader reader = XmlReader.Create(fs, xmlSettings))
				{
					// DataContractSerializer runs no constructor or field initializer, so every
					// field, including rows and columns, comes only from the file.
					tileSet = ser.ReadObject(reader) as TileSet;
				}
			}

			return tileSet;
		}
		#endregion // XML (serialization)

		#endregion //Various
	}
}
