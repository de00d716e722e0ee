/*
 * Walks the grid row by row with alternating column order: rising in the first row, falling in the
 * next, and so on.
 */
namespace Rendario.Stitching.Types.TileSetIterators
{
    public class SerpentineRowByRowIterator : TileSetIterator
    {
        /// <summary>
        /// True while columns are being decremented within the current row.
        /// </summary>
        private bool isMovingBackward;

        public SerpentineRowByRowIterator(TileCollection tileCollection)
            : base(tileCollection)
        {
        }

        protected override void MoveToFirstPosition()
        {
            CurrentRow = TileCollection.MinimumRowIndex;
            CurrentColumn = TileCollection.MinimumColumnIndex;
            isMovingBackward = false;
        }

        protected override bool MoveToNextPosition()
        {
            if (isMovingBackward)
            {
                CurrentColumn--;
            }
            else
            {
                CurrentColumn++;
            }

            // Leaving the column range ends the walk if no next row exists, otherwise it moves to
            // that row and reverses: with columns 0–2, column 3 in row 0 becomes column 2 in row
            // 1, and column -1 there becomes column 0 in row 2.
            if (IsColumnOutOfRange(CurrentColumn))
            {
                if (IsRowOutOfRange(CurrentRow + 1))
                {
                    return false;
                }
                CurrentRow++;
                if (isMovingBackward)
                {
                    isMovingBackward = false;
                    CurrentColumn++;
                }
                else
                {
                    isMovingBackward = true;
                    CurrentColumn--;
                }
            }
            return true;
        }
    }
}
