/*
 * Visits one fixed row from its minimum column to its maximum column.
 */
using System;

namespace Rendario.Stitching.Types.TileSetIterators
{
    public class RowIterator : TileSetIterator
    {
        public int Row { get; private set; }

        public RowIterator(TileCollection tileCollection, int row) : base(tileCollection)
        {
            // Rows the collection reports as out of range throw ArgumentOutOfRangeException.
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
            CurrentColumn = TileCollection.MinimumColumnIndex;
            CurrentRow = Row;
        }

        protected override bool MoveToNextPosition()
        {
            CurrentColumn++;
            // Only the column moves: with columns 0–3 it steps 0, 1, 2, 3, and the step to 4
            // returns false.
            if (CurrentColumn > TileCollection.MaximumColumnIndex)
            {
                return false;
            }
            return true;
        }
    }
}
