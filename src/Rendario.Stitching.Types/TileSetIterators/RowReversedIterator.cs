/*
 * Visits one fixed row from its maximum column down to its minimum column.
 */
using System;

namespace Rendario.Stitching.Types.TileSetIterators
{
    public class RowReversedIterator : TileSetIterator
    {
        public int Row { get; private set; }

        public RowReversedIterator(TileCollection tileCollection, int row)
            : base(tileCollection)
        {
            // Rows outside the collection's range throw ArgumentOutOfRangeException.
            if (!tileCollection.IsRowInRange(row))
            {
                throw new ArgumentOutOfRangeException("row");
            }

            Row = row;
        }

        /// <summary>
        /// The count comes from the collection, while the moves below step through every column of
        /// the span.
        /// </summary>
        protected override int GetTotalNumberOfIterations()
        {
            // For sparse sets we canno just take the column count.
            return TileCollection.CountInRow(Row);
        }

        protected override void MoveToFirstPosition()
        {
            CurrentColumn = TileCollection.MaximumColumnIndex;
            CurrentRow = Row;
        }

        protected override bool MoveToNextPosition()
        {
            CurrentColumn--;
            // Only the column moves: with columns 0–3 it steps 3, 2, 1, 0, and the step to -1
            // returns false.
            if (CurrentColumn < TileCollection.MinimumColumnIndex)
            {
                return false;
            }
            return true;
        }
    }
}
