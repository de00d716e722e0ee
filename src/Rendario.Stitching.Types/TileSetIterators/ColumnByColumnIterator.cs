using System.Linq;

namespace Rendario.Stitching.Types.TileSetIterators
{
	/// <summary>
	/// Iterates over all tiles in a tileset starting at the top left, doing a 
	/// 'vertical sweep' from top to bottom and going up again from down to top until
	/// the top-right corner is reached.
	/// 
	/// For example, if the tileset is a 3 rows by 2 columns set, the iteration will 
	/// result in the following coordinates being 'hit'
	/// 
	/// [0,0] ; [1,0] ; [2,0] ; [0, 1] ; [1,1] ; [2,1].	
	/// 
	/// </summary>
	public class ColumnByColumnIterator : TileSetIterator
	{
		public ColumnByColumnIterator(TileCollection tileCollection)
			: base(tileCollection)
		{
			// base handles nullchecks etc 
		}

		protected override void MoveToFirstPosition()
		{
			this.CurrentRow = TileCollection.MinimumRowIndex;
			this.CurrentColumn = TileCollection.MinimumColumnIndex;
		}

		protected override bool MoveToNextPosition()
		{
			// At the end of a column the cursor wraps to the top of the next one. In a 3x2 set,
			// [2,0] leads to row 3, which is out of range, and then to [0,1].
			this.CurrentRow++;
			if (IsRowOutOfRange(this.CurrentRow))
			{
				// The next column is checked before moving. On the last column the row stays out
				// of range, so Current becomes null.
				if (IsColumnOutOfRange(this.CurrentColumn + 1))
				{
					return false;
				}
				this.CurrentColumn++;
				this.CurrentRow = TileCollection.MinimumRowIndex;
			}
			return true;
		}
	}
}
