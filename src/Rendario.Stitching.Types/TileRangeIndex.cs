namespace Rendario.Stitching.Types
{
    /// <summary>
    /// A simple container class which stores the TileKey ranges for every row and column
    /// in a tile collection.  
    /// Reference and use this structure when optimizing performance when iterating over rows or columns.
    /// </summary>
    /// <seealso cref="TileCollection"/>
    /// <seealso cref="Tile"/>
    public class TileRangeIndex
    {
        public int MinRow { get; private set; }
        public int MaxRow { get; private set; }
        public int MinColumn { get; private set; }
        public int MaxColumn { get; private set; }

        protected TileRangeIndex()
        {
            // The bounds start inverted so the first tile sets all four. On an empty collection
            // they stay inverted (MinRow > MaxRow), so a Min-to-Max loop runs zero times.
            this.MinRow = int.MaxValue;
            this.MaxRow = int.MinValue;
            this.MinColumn = int.MaxValue;
            this.MaxColumn = int.MinValue;
        }

        /// <summary>
        /// Each bound is updated independently, so tiles may arrive in any order.
        /// </summary>
        void UpdateRange(int rowIndex, int colIndex)
        {
            this.MinRow = System.Math.Min(this.MinRow, rowIndex);
            this.MinColumn = System.Math.Min(this.MinColumn, colIndex);

            this.MaxRow = System.Math.Max(this.MaxRow, rowIndex);
            this.MaxColumn = System.Math.Max(this.MaxColumn, colIndex);
        }

        /// <summary>
        /// Only extremes are recorded. Tiles at (0,2) and (3,1) give rows 0..3 and columns 1..2,
        /// even if positions in between are empty.
        /// </summary>
        public static TileRangeIndex FromTiles(TileCollection tiles)
        {
            TileRangeIndex index = new TileRangeIndex();
            foreach (Tile t in tiles)
            {
                index.UpdateRange(t.Row, t.Column);
            }

            return index;
        }
    }
}
