using System.Linq;

namespace Rendario.Stitching.Types.TileSetIterators
{
	/// <summary>
	/// Iterates over all tiles in the tileset starting at the bottom right, doing a
	/// 'vertical sweep' from bottom to top, going from down to top and going to
	/// the bottom again until the bottom left corner is reached.
	/// 
	/// Also see ColumnByColumnIterator.
	/// 
	/// </summary>
	public class ColumnByColumnReversedIterator : TileSetIterator
	{
		public ColumnByColumnReversedIterator(TileCollection tileCollection)
			: base(tileCollection)
		{
			// base handles nullchecks etc 
		}

		protected override void MoveToFirstPosition()
		{
			CurrentRow = TileCollection.MaximumRowIndex;
			CurrentColumn = TileCollection.MaximumColumnIndex;
		}

		protected override bool MoveToNextPosition()
		{
			// At the top of a column the cursor wraps to the bottom of the previous one. In a 3x2
			// set, [0,1] leads to [2,0].
			this.CurrentRow--;

			if (IsRowOutOfRange(this.CurrentRow))
			{
				// There is no column to the left, so iteration ends with the row out of range.
				if (IsColumnOutOfRange(this.CurrentColumn - 1))
				{
					return false;
				}
				this.CurrentColumn--;
				this.CurrentRow = TileCollection.MaximumRowIndex;
			}
			return true;
		}
	}
}
