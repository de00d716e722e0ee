using System;
using System.Linq;

namespace Rendario.Stitching.Types.TileSetIterators
{
	/// <summary>
	/// Iterates over the tiles in a single column of the tile set, from bottom to top
	/// </summary>
	public class ColumnReversedIterator : TileSetIterator
	{
		public int Column { get; private set; }

		public ColumnReversedIterator(TileCollection tileCollection, int column)
			: base(tileCollection)
		{
			// The base constructor has already rejected a null collection before this check runs.
			if (!tileCollection.IsColumnInRange(column))
			{
				throw new ArgumentOutOfRangeException("column");
			}
			this.Column = column;
		}

		protected override int GetTotalNumberOfIterations()
		{
			// The count covers only this column, so an empty column makes the first MoveNext
			// return false.
			return TileCollection.CountInColumn(Column);
		}

		protected override void MoveToFirstPosition()
		{
			this.CurrentRow = TileCollection.MaximumRowIndex;
			this.CurrentColumn = Column;
		}

		protected override bool MoveToNextPosition()
		{
			CurrentRow--;
			// The column never changes. Moving above the first row ends iteration and leaves
			// Current null.
			if (CurrentRow < TileCollection.MinimumRowIndex)
			{
				return false;
			}
			return true;
		}
	}
}
