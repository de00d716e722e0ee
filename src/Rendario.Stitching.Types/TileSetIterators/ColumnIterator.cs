using System;
using System.Linq;

namespace Rendario.Stitching.Types.TileSetIterators
{
	/// <summary>
	/// Iterates over the tiles in a single column of the tile set, from top to bottom
	/// </summary>
	public class ColumnIterator : TileSetIterator
	{
		public int Column { get; private set; }

		public ColumnIterator(TileCollection tileCollection, int column)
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
			this.CurrentRow = TileCollection.MinimumRowIndex;
			this.CurrentColumn = Column;
		}

		protected override bool MoveToNextPosition()
		{
			CurrentRow++;
			// The column never changes. Passing the last row ends iteration and leaves Current
			// null.
			if (CurrentRow > TileCollection.MaximumRowIndex)
			{
				return false;
			}
			return true;
		}
	}
}
