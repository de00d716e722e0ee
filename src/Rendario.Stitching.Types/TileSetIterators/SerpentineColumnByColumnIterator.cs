/*
 * Walks the grid column by column with alternating row order: rising in the first column, falling
 * in the next, and so on.
 */
namespace Rendario.Stitching.Types.TileSetIterators
{
    public class SerpentineColumnByColumnIterator : TileSetIterator
    {
        /// <summary>
        /// True while rows are being decremented within the current column.
        /// </summary>
        private bool isMovingUp;

        public SerpentineColumnByColumnIterator(TileCollection tileCollection)
            : base(tileCollection)
        {
        }

        protected override void MoveToFirstPosition()
        {
            CurrentRow = TileCollection.MinimumRowIndex;
            CurrentColumn = TileCollection.MinimumColumnIndex;
            isMovingUp = false;
        }

        protected override bool MoveToNextPosition()
        {
            if (isMovingUp)
            {
                CurrentRow--;
            }
            else
            {
                CurrentRow++;
            }
            
            // Leaving the row range ends the walk if no next column exists, otherwise it moves to
            // that column and reverses: with rows 0–2, row 3 in column 0 becomes row 2 in column
            // 1, and row -1 there becomes row 0 in column 2.
            if (IsRowOutOfRange(CurrentRow))
            {
                if (IsColumnOutOfRange(CurrentColumn + 1))
                {
                    return false;
                }
                CurrentColumn++;
                if (isMovingUp)
                {
                    isMovingUp = false;
                    CurrentRow++;
                }
                else
                {
                    isMovingUp = true;
                    CurrentRow--;
                }
            }
            return true;
        }
    }
}
