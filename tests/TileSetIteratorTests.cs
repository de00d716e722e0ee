/*
 * Checks the order in which each tile iterator visits a two-row, three-column grid, and shows that
 * places without a tile are skipped rather than returned. Walk drains an iterator into one string
 * of "(row,column)" pairs, so a whole visiting order can be compared with a single assertion.
 * Other tests check that serpentine iterators repeat the same walk after Reset, that a multi-pass
 * iterator repeats or chains its passes, and that rows, columns or pass counts outside the grid
 * are refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Rendario.Stitching.Types.TileSetIterators;
using Xunit;

namespace Rendario.Stitching.Types.Tests
{
    public class TileSetIteratorTests
    {
        /// <summary>
        /// Uses only MoveNext and Current, so the iterator is left at its end; walking it again
        /// needs Reset first, as the serpentine test does.
        /// </summary>
        private static string Walk(TileSetIterator iterator)
        {
            var keys = new List<string>();
            while (iterator.MoveNext())
            {
                keys.Add(string.Format("({0},{1})", iterator.Current.Row, iterator.Current.Column));
            }
            return string.Join(" ", keys);
        }

        /// <summary>
        /// Builds 2 rows by 3 columns of 10x10 tiles; with the gap, the tile at (0,1) is removed
        /// and five tiles remain.
        /// </summary>
        private static TileCollection CreateTwoByThree(bool withGap)
        {
            TileSet tileSet = TileSet.CreateFilledTileSet(2, 3, new Size(10, 10));
            if (withGap)
            {
                tileSet.Tiles.RemoveAt(0, 1);
            }
            return tileSet.Tiles;
        }

        [Fact]
        public void WalkAGridInASetOrderSkippingMissingTiles()
        {
            TileCollection tiles = CreateTwoByThree(true);

            Assert.Equal("(0,0) (0,2)", Walk(tiles.GetRowIterator(0)));
            // Row 1 has no gap, so the reversed walk returns all three columns from 2 down to 0.
            Assert.Equal("(1,2) (1,1) (1,0)", Walk(tiles.GetRowIteratorReversed(1)));
            // Column 1 lost its row-0 tile to the gap, so only (1,1) is left.
            Assert.Equal("(1,1)", Walk(tiles.GetColumnIterator(1)));
            Assert.Equal("(1,0) (0,0)", Walk(tiles.GetColumnIteratorReversed(0)));
            Assert.Equal("(0,0) (0,2) (1,0) (1,1) (1,2)", Walk(tiles.GetRowByRowIterator()));
            Assert.Equal("(1,2) (1,1) (1,0) (0,2) (0,0)", Walk(tiles.GetRowByRowIteratorReversed()));
            Assert.Equal("(0,0) (1,0) (1,1) (0,2) (1,2)", Walk(tiles.GetColumnByColumnIterator()));
            Assert.Equal("(1,2) (0,2) (1,1) (1,0) (0,0)", Walk(tiles.GetColumnByColumnIteratorReversed()));
            // Row 0 runs left to right and skips (0,1); row 1 then runs right to left.
            Assert.Equal("(0,0) (0,2) (1,2) (1,1) (1,0)", Walk(tiles.GetSerpentineRowIterator()));
            // Column 0 runs down, column 1 runs up but holds only (1,1), and column 2 runs down.
            Assert.Equal("(0,0) (1,0) (1,1) (0,2) (1,2)", Walk(tiles.GetSerpentineColumnIterator()));
            // Passes run one after another with no removal of repeats, so (0,2) is visited once by
            // the row pass and again by the column pass.
            Assert.Equal("(0,0) (0,2) (0,2) (1,2)",
                Walk(new MultiPassTileSetIterator(tiles, tiles.GetRowIterator(0), tiles.GetColumnIterator(2))));
            Assert.Equal(new TileKey(0, 0), tiles.FirstTile.TileKey);
            Assert.Equal(new TileKey(1, 2), tiles.LastTile.TileKey);
        }

        [Fact]
        public void SerpentineIteratorsStartEachWalkMovingForward()
        {
            TileCollection tiles = CreateTwoByThree(false);
            TileSetIterator rows = tiles.GetSerpentineRowIterator();
            // A 3-row by 2-column grid, so the column walk goes down column 0 and back up column
            // 1.
            TileSetIterator columns = new SerpentineColumnByColumnIterator(TileSet.CreateFilledTileSet(3, 2, new Size(1, 1)).Tiles);

            string firstRowWalk = Walk(rows);
            string firstColumnWalk = Walk(columns);
            rows.Reset();
            columns.Reset();

            Assert.Equal(firstRowWalk, Walk(rows));
            Assert.Equal("(0,0) (1,0) (2,0) (2,1) (1,1) (0,1)", firstColumnWalk);
            Assert.Equal(firstColumnWalk, Walk(columns));
            // Two passes over six tiles give 6 x 2 = 12 visits.
            Assert.Equal(12, new MultiPassTileSetIterator(tiles, tiles.GetSerpentineRowIterator(), 2).Count());
        }

        [Fact]
        public void IteratorsRefuseRowsColumnsAndPassesOutsideTheGrid()
        {
            TileCollection tiles = CreateTwoByThree(false);

            // Row 2 is past the last row of a 2-row grid, and column 3 is past the last column of
            // a 3-column grid.
            Assert.Throws<ArgumentOutOfRangeException>(() => tiles.GetRowIterator(2));
            Assert.Throws<ArgumentOutOfRangeException>(() => tiles.GetColumnIteratorReversed(3));
            Assert.Throws<ArgumentOutOfRangeException>(() => new MultiPassTileSetIterator(tiles, tiles.GetRowByRowIterator(), 0));
            Assert.Throws<ArgumentException>(() => new MultiPassTileSetIterator(tiles));
            // A set with no tiles has no first tile, so asking for one throws.
            Assert.Throws<InvalidOperationException>(() => new TileSet(2, 2).Tiles.FirstTile);
        }
    }
}
