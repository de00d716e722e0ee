/*
 * Visits every grid position row by row, with columns rising from the minimum within each row and
 * rows rising from the minimum.
 */
namespace Rendario.Stitching.Types.TileSetIterators
{
    public class RowByRowIterator : TileSetIterator
    {
        public RowByRowIterator(TileCollection tileCollection)
            : base(tileCollection)
        {
        }

        protected override void MoveToFirstPosition()
        {
            CurrentRow = TileCollection.MinimumRowIndex;
            CurrentColumn = TileCollection.MinimumColumnIndex;
        }

        protected override bool MoveToNextPosition()
        {
            CurrentColumn++;
            // See if we reached end of row and should wrap;
            if (IsColumnOutOfRange(CurrentColumn))
            {
                // Past the last column the walk stops if no next row exists, otherwise it wraps:
                // with columns 0–2, (row 0, col 2) moves to (row 1, col 0).
                if (IsRowOutOfRange(CurrentRow + 1))
                {
                    // We are at the end.
                    return false;
                }
                CurrentRow++;
                CurrentColumn = TileCollection.MinimumColumnIndex;
            }
            return true;
        }
    }
}
