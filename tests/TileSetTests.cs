/*
 * Exercises TileSet as a grid of tiles: adding, updating, moving and looking up tiles, finding
 * neighbors, and building subsets, copies, resized sets and cover-based sets. The asserted names
 * show that default file names number rows and columns from one, so the tile at (1,1) is
 * "Tile_002_002.tif". The reshaping tests trace which original tile ends up at which key when
 * columns or rows are added or dropped at one side. The remaining tests check that bad sizes,
 * overlaps, places and neighbor requests throw.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace Rendario.Stitching.Types.Tests
{
    public class TileSetTests
    {
        /// <summary>
        /// Used only as a path value here; no test in this class creates the folder.
        /// </summary>
        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "tiles");

        [Fact]
        public void BuildAndQueryAGrid()
        {
            TileSet tileSet = TileSet.CreateEmptyTileSet(2, 3, new Size(10, 20), Folder);
            Tile first = tileSet.AddNewTile(0, 0);
            Tile second = tileSet.AddOrUpdateTile(0, 1, new Size(11, 21), "b.tif", Path.Combine(Folder, "b.tif"));
            Tile third = tileSet.AddNewTile(1, 1);

            // Three of the six places hold a tile, so the set is sparse; MaximumCount is rows
            // times columns, 2 x 3 = 6.
            Assert.True(tileSet.IsSparse);
            Assert.Equal(3, tileSet.Count);
            Assert.Equal(6, tileSet.MaximumCount);
            Assert.True(tileSet.HasTile(0, 1));
            Assert.False(tileSet.HasTile(1, 0));
            // A place outside the grid reports false instead of throwing.
            Assert.False(tileSet.HasTile(5, 5));
            Assert.Same(second, tileSet.GetTile(new TileKey(0, 1)));
            // AddNewTile takes the default 10x20 size given when the set was created.
            Assert.Equal(new Size(10, 20), first.ImageSize);
            Assert.Equal(Path.Combine(Folder, "Tile_001_001.tif"), first.ImageFileFullPath);
            Assert.Equal("Tile_002_002.tif", third.ImageFileName);

            Assert.Same(second, tileSet.GetNeighbor(first, AdjacentPosition.Right));
            // BottomRight of (0,0) is (1,1), which holds the third tile.
            Assert.True(tileSet.HasNeighbor(first, AdjacentPosition.BottomRight));
            Assert.False(tileSet.HasNeighbor(first, AdjacentPosition.Top));
            // Bottom of (0,0) is (1,0), which is empty, so the Try form returns null where
            // GetNeighbor would throw.
            Assert.Null(tileSet.TryGetNeighbor(first, AdjacentPosition.Bottom));
            // Around (0,1) only (0,0) on the left and (1,1) below hold tiles; (0,2) and (1,0) are
            // empty.
            Assert.Equal(new[] { AdjacentPosition.Bottom, AdjacentPosition.Left },
                tileSet.GetAllNeighbors(second).NeighborLocations.OrderBy(position => position).ToArray());
            // Only the asked-for sides are checked, and Right (0,2) is empty, so Left alone
            // remains.
            Assert.Equal(new[] { AdjacentPosition.Left },
                tileSet.GetNeighbors(second, AdjacentPosition.Left, AdjacentPosition.Right).NeighborLocations.ToArray());
            Assert.Equal(AdjacentPosition.BottomRight, AdjacentPositionExtensions.GetPositioningOfNeighbor(first, third));
            Assert.Equal(AdjacentPosition.TopLeft, AdjacentPosition.BottomRight.GetOpposite());

            // Updating a place that already holds a tile changes that same instance rather than
            // adding a new one.
            Tile updated = tileSet.AddOrUpdateTile(0, 1, new Size(12, 22), "c.tif", Path.Combine(Folder, "c.tif"));
            Assert.Same(second, updated);
            Assert.Equal("c.tif", second.ImageFileName);
            Assert.Equal(new Size(12, 22), second.ImageSize);

            // Moves the tile at (1,1) to the empty (1,0) and renames it; its key and file name
            // follow the move.
            Assert.True(tileSet.MoveTile(1, 1, "Tile_002_002.tif", 1, 0, "moved.tif"));
            Assert.Same(third, tileSet.GetTile(1, 0));
            Assert.False(tileSet.HasTile(1, 1));
            Assert.Equal(new TileKey(1, 0), third.TileKey);
            Assert.Equal("moved.tif", third.ImageFileName);
        }

        [Fact]
        public void ATileSetRefusesWrongSizesOverlapsAndPlaces()
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => new TileSet(0, 1));
            Assert.Throws<ArgumentOutOfRangeException>(() => new TileSet(1, 0));
            // Overlaps of 1.5 here and 1.1 below are both refused.
            Assert.Throws<ArgumentOutOfRangeException>(() => new TileSet(2, 2, 1.5));
            TileSet tileSet = TileSet.CreateFilledTileSet(2, 2, new Size(10, 10), Folder, TileSet.DefaultTileFileNameFormat);
            Assert.Throws<ArgumentOutOfRangeException>(() => tileSet.OverlapY = 1.1);
            Assert.Throws<ArgumentOutOfRangeException>(() => tileSet.AddNewTile(2, 0));
            // (0,0) already holds a tile, so AddNewTile refuses it.
            Assert.Throws<ArgumentException>(() => tileSet.AddNewTile(0, 0));
            Assert.Throws<ArgumentException>(() => tileSet.GetTile(0, 0).ImageFileName = null);
            // A full path outside the set's image folder is refused, and the asserts after it show
            // the tile keeps its old name and size.
            Assert.Throws<InvalidDataException>(() =>
                tileSet.AddOrUpdateTile(0, 0, new Size(12, 12), "a.tif", Path.Combine("elsewhere", "a.tif")));
            Assert.Equal("Tile_001_001.tif", tileSet.GetTile(0, 0).ImageFileName);
            Assert.Equal(new Size(10, 10), tileSet.GetTile(0, 0).ImageSize);
        }

        [Fact]
        public void GetNeighborThrowsAtTheEdgeAndWhereNoTileIs()
        {
            TileSet tileSet = new TileSet(2, 2);
            Tile tile = tileSet.AddNewTile(0, 0);

            // Left of (0,0) is off the grid and Right (0,1) holds no tile; both throw the same
            // exception.
            Assert.Throws<ArgumentException>(() => tileSet.GetNeighbor(tile, AdjacentPosition.Left));
            Assert.Throws<ArgumentException>(() => tileSet.GetNeighbor(tile, AdjacentPosition.Right));
            Assert.Throws<NotSupportedException>(() => tileSet.GetNeighbor(tile, AdjacentPosition.Unknown));
            Assert.Throws<ArgumentNullException>(() => tileSet.GetNeighbors(tile, null));
        }

        [Fact]
        public void MoveTileRenamesInPlaceReplacesATakenPlaceAndRefusesAMissingTile()
        {
            TileSet tileSet = TileSet.CreateFilledTileSet(1, 2, new Size(10, 10));
            Tile first = tileSet.GetTile(0, 0);

            // Same place and same name means nothing changes, so the move reports false; a new
            // name at the same place is a rename and reports true.
            Assert.False(tileSet.MoveTile(0, 0, first.ImageFileName, 0, 0, first.ImageFileName));
            Assert.True(tileSet.MoveTile(0, 0, first.ImageFileName, 0, 0, "renamed.tif"));
            Assert.Equal("renamed.tif", first.ImageFileName);

            // (0,1) already holds a tile, which is replaced: the count drops from 2 to 1.
            Assert.True(tileSet.MoveTile(0, 0, "renamed.tif", 0, 1, "taken.tif"));
            Assert.Equal(1, tileSet.Count);
            Assert.Same(first, tileSet.GetTile(0, 1));
            // (0,0) is now empty, so the same move fails.
            Assert.False(tileSet.MoveTile(0, 0, "renamed.tif", 0, 1, "taken.tif"));
        }

        [Fact]
        public void ReshapeAGrid()
        {
            TileSet tileSet = TileSet.CreateFilledTileSet(3, 3, new Size(10, 10), Folder, TileSet.DefaultTileFileNameFormat);

            // Keeps rows 1-2 and columns 1-2 at their original keys, four tiles in all; the subset
            // gets its own tile instances whose parent is the subset.
            TileSet subSet = tileSet.CreateSubSet(1, 1, 2, 2);
            Assert.Equal(4, subSet.Count);
            Assert.False(subSet.HasTile(0, 0));
            Assert.NotSame(tileSet.GetTile(2, 2), subSet.GetTile(2, 2));
            Assert.Same(subSet, subSet.GetTile(2, 2).ParentTileSet);

            TileSet copy = tileSet.CreateCopy();
            Assert.Equal(9, copy.Count);
            Assert.Same(copy, copy.GetTile(1, 1).ParentTileSet);
            Assert.Equal("Tile_002_002.tif", copy.GetTile(1, 1).ImageFileName);

            TileSet emptyCopy = tileSet.CreateEmptyCopy();
            Assert.Equal(0, emptyCopy.Count);
            Assert.Equal(3, emptyCopy.Rows);
            Assert.Equal(Folder, emptyCopy.TileImageFolder);

            // The first number is columns and the second is rows: one column added on the left
            // shifts every tile right by one, while the extra rows go at the bottom, so the nine
            // tiles keep their rows.
            TileSet resized = tileSet.CreateResizedSet(4, 5, true, false);
            Assert.Equal(5, resized.Rows);
            Assert.Equal(4, resized.Columns);
            Assert.Equal(9, resized.Count);
            Assert.False(resized.HasTile(0, 0));
            Assert.Equal("Tile_001_001.tif", resized.GetTile(0, 1).ImageFileName);
            // Dropping one column on the left and one row at the bottom leaves original (0,1),
            // named Tile_001_002, at (0,0).
            TileSet smaller = tileSet.CreateResizedSet(2, 2, true, false);
            Assert.Equal(4, smaller.Count);
            Assert.Equal("Tile_001_002.tif", smaller.GetTile(0, 0).ImageFileName);

            // A cover maps keys to file names; a null name drops that tile, and ApplyCover builds
            // a new set, leaving the original unchanged.
            TileSetImageCover cover = tileSet.GetCover();
            Assert.Equal("Tile_003_003.tif", cover.Get(new TileKey(2, 2)));
            cover.Set(new TileKey(0, 0), "cropped.tif");
            cover.Set(new TileKey(0, 1), null);
            TileSet covered = tileSet.ApplyCover(cover);
            Assert.Equal(8, covered.Count);
            Assert.False(covered.HasTile(0, 1));
            Assert.Equal("cropped.tif", covered.GetTile(0, 0).ImageFileName);
            Assert.Equal("Tile_001_001.tif", tileSet.GetTile(0, 0).ImageFileName);

            // Resizes in place, dropping the right column and the bottom row, so (1,1) keeps its
            // tile.
            tileSet.Resize(2, 2, false, false);
            Assert.Equal(4, tileSet.Count);
            Assert.Equal("Tile_002_002.tif", tileSet.GetTile(1, 1).ImageFileName);
        }

        [Fact]
        public void ResizeAtTheLeftAndTopMovesTheKeptTiles()
        {
            TileSet shrunk = TileSet.CreateFilledTileSet(4, 4, new Size(10, 10));
            // Dropping two columns on the left and two rows at the top moves original (2,2), named
            // Tile_003_003, to (0,0), and each moved tile's key is updated.
            shrunk.Resize(2, 2, true, true);
            Assert.Equal(4, shrunk.Count);
            Assert.Equal("Tile_003_003.tif", shrunk.GetTile(0, 0).ImageFileName);
            Assert.Equal(new TileKey(1, 1), shrunk.GetTile(1, 1).TileKey);

            TileSet grown = TileSet.CreateFilledTileSet(2, 2, new Size(10, 10));
            // Growing at the left and top shifts both originals down and right by one, leaving
            // (0,0) empty.
            grown.Resize(3, 3, true, true);
            Assert.Equal(3, grown.Rows);
            Assert.False(grown.HasTile(0, 0));
            Assert.Equal("Tile_001_001.tif", grown.GetTile(1, 1).ImageFileName);
            Assert.Equal("Tile_002_002.tif", grown.GetTile(2, 2).ImageFileName);
        }

        [Fact]
        public void CreateSubSetRefusesRowsAndColumnsOutsideTheSet()
        {
            TileSet tileSet = new TileSet(2, 2);

            // An index of 2 in a 2x2 set and a negative index are both out of range.
            Assert.Throws<ArgumentOutOfRangeException>(() => tileSet.CreateSubSet(0, 0, 2, 1));
            Assert.Throws<ArgumentOutOfRangeException>(() => tileSet.CreateSubSet(0, -1, 1, 1));
        }
    }
}
