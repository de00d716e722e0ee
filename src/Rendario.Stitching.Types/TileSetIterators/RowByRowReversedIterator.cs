/*
 * Visits every grid position in reversed row-by-row order, starting at the maximum row and column
 * and counting both down.
 */
namespace Rendario.Stitching.Types.TileSetIterators
{
    public class RowByRowReversedIterator : TileSetIterator
    {
        public RowByRowReversedIterator(TileCollection tileCollection)
            : base(tileCollection)
        {
        }

        protected override void MoveToFirstPosition()
        {
            CurrentRow = TileCollection.MaximumRowIndex;
            CurrentColumn = TileCollection.MaximumColumnIndex;
        }

        protected override bool MoveToNextPosition()
        {
            CurrentColumn--;
            // See if we reached end of row and should wrap;
            if (IsColumnOutOfRange(CurrentColumn))
            {
                // Below the first column the walk stops if no earlier row exists, otherwise it
                // wraps: with columns 0–2, (row 1, col 0) moves to (row 0, col 2).
                if (IsRowOutOfRange(CurrentRow - 1))
                {
                    // We are at the end.
                    return false;
                }
                CurrentRow--;
                CurrentColumn = TileCollection.MaximumColumnIndex;
            }
            return true;
        }
    }
}
