using Rendario.Stitching.Types.TileSetIterators;

namespace Rendario.Stitching.Types
{
    /// <summary>
    /// Handy set of extension methods exposed by the <see cref="TileCollection"/> type.
    /// </summary>
    public static class TileCollectionExtension
    {
        /// <summary>
        /// Creates an iterator instance that allows traversal of a single row.
        /// </summary>
        public static TileSetIterator GetRowIterator(this TileCollection collection, int row)
        {
            // A new iterator is created on every call, so separate callers never share a traversal
            // position. The row index is passed on as given, with no range check at this level.
            return new RowIterator(collection, row);
        }

        /// <summary>
        /// Creates an iterator instance that allows traversal of a single row, in reversed fashion.
        /// </summary>
        public static TileSetIterator GetRowIteratorReversed(this TileCollection collection, int row)
        {
            // Same row argument as GetRowIterator; only the direction of travel differs.
            return new RowReversedIterator(collection, row);
        }

        /// <summary>
        /// Creates an iterator instance that allows traversal of a single column.
        /// </summary>
        public static TileSetIterator GetColumnIterator(this TileCollection collection, int column)
        {
            // A fresh iterator per call, like the row variants; the column index is not checked
            // here.
            return new ColumnIterator(collection, column);
        }

        /// <summary>
        /// Creates an iterator instance that allows traversal of a single column, in reversed fashion.
        /// </summary>
        public static TileSetIterator GetColumnIteratorReversed(this TileCollection collection, int column)
        {
            // Same column argument as GetColumnIterator; only the direction of travel differs.
            return new ColumnReversedIterator(collection, column);
        }

        /// <summary>
        /// Creates an iterator instance that allows traversal of each row in the <see cref="TileCollection"/>.
        /// </summary>
        public static TileSetIterator GetRowByRowIterator(this TileCollection collection)
        {
            // Covers every row of the collection, so no row argument is taken.
            return new RowByRowIterator(collection);
        }

        /// <summary>
        /// Creates an iterator instance that allows traversal of each row in the <see cref="TileCollection"/>, in reversed fashion.
        /// </summary>
        public static TileSetIterator GetRowByRowIteratorReversed(this TileCollection collection)
        {
            // Covers every row, with the order reversed.
            return new RowByRowReversedIterator(collection);
        }

        /// <summary>
        /// Creates an iterator instance that allows traversal of each column in the <see cref="TileCollection"/>.
        /// </summary>
        public static TileSetIterator GetColumnByColumnIterator(this TileCollection collection)
        {
            // Covers every column of the collection, so no column argument is taken.
            return new ColumnByColumnIterator(collection);
        }

        /// <summary>
        /// Creates an iterator instance that allows traversal of each column in the <see cref="TileCollection"/>, in reversed fashion.
        /// </summary>
        public static TileSetIterator GetColumnByColumnIteratorReversed(this TileCollection collection)
        {
            // Covers every column, with the order reversed.
            return new ColumnByColumnReversedIterator(collection);
        }

        /// <summary>
        /// Creates an iterator instance which traverses the <see cref="TileCollection"/> one row at a time, moving left-to-right on even-numbered
        /// rows (rows equal to 0, 2, 4...), and right-to-left on odd-numbered rows (rows equal to 1, 3, 5...).  This ensures that
        /// the path of the iterator is contiguous between each adjacent Tile.
        /// </summary>
        public static TileSetIterator GetSerpentineRowIterator(this TileCollection collection)
        {
            // Use this rather than GetRowByRowIterator when consecutive tiles must be neighbours.
            // Row-by-row traversal jumps from the end of one row back to the start of the next.
            return new SerpentineRowByRowIterator(collection);
        }

        /// <summary>
        /// Creates an iterator instance which traverses the <see cref="TileCollection"/> one column at a time, moving top-to-bottom on even-numbered
        /// columns (columns equal to 0, 2, 4...), and bottom-to-top on odd-numbered columns (columns equal to 1, 3, 5...).  This ensures that
        /// the path of the iterator is contiguous between each adjacent Tile.
        /// </summary>
        public static TileSetIterator GetSerpentineColumnIterator(this TileCollection collection)
        {
            // Use this rather than GetColumnByColumnIterator when consecutive tiles must be
            // neighbours, since plain column order jumps back to the top of each column.
            return new SerpentineColumnByColumnIterator(collection);
        }
    }
}
