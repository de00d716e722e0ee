using System;
using System.Collections;
using System.Collections.Generic;

namespace Rendario.Stitching.Types
{
	/// <summary>
	/// Makes it possible to iterate over a tile set in a certain way. 
	/// 
	/// Iteration does not immediately start after creating the iterator. To start iterating,
	/// you need to call iterator.MoveNext().
	/// 
	/// Sparse tiles are skipped when iterating.
	/// 
	/// The Current property contains the 'current' tile;
	/// </summary>
	public abstract class TileSetIterator : IEnumerator<Tile>, IEnumerable<Tile>
	{
		// Poor man's nullable ints
		protected const int InitialRow = -1;
		protected const int InitialColumn = -1;
		protected const int InitialIteration = -1;

		/// <summary>
		/// Both are null only before the first MoveNext or after Reset. MoveToFirstPosition sets
		/// both together.
		/// </summary>
		private int? currentRow = null, currentColumn = null;

		// Note: value of 0 would also mean we are in undefined initial position, so
		// we need a separate flag to define this position.
		private int currentIteration = InitialIteration;

		protected abstract void MoveToFirstPosition();

		protected abstract bool MoveToNextPosition();

		/// <summary>
		/// Initializes the iterator using the specified TileCollection
		/// </summary>
		/// <param name="tileCollection"></param>
		protected TileSetIterator(TileCollection tileCollection)
		{
			if (tileCollection == null)
			{
				throw new ArgumentNullException();
			}

			TileCollection = tileCollection;
			InitIterator();
		}

		/// <summary>
		/// Returns the current tile according to the cursor position (row/column)
		/// of the iterator. If the cursor position is undefined (for example before
		/// a call to MoveNext), Current returns null
		/// </summary>
		public Tile Current
		{
			get
			{
				// This is also null when the cursor has stepped past the last row or column, as it
				// does when MoveNext returns false.
				if (IsPositionUndefined)
				{
					return null;
				}
				else
				{
					return TileCollection[CurrentRow, CurrentColumn];
				}
			}
		}

		private bool IsPositionUndefined
		{
			get
			{
				if (IsAtInitialPosition)
				{
					return true;
				}
				return !TileCollection.IsRowColumnInRange(CurrentRow, CurrentColumn);
			}
		}

		Object IEnumerator.Current
		{
			get { return Current; }
		}

		/// <summary>
		/// Attempts to advance the iterator to the next tile that needs to be processed,
		/// and sets the 'Current' property. If a next iteration is actually possible,
		/// true is returned, else false.
		/// Note that MoveNext can also return false if there are no tiles missing when
		/// the iterator started.
		/// </summary>
		/// <returns>Whether a next iteration was actually possible.</returns>
		public bool MoveNext()
		{
			return MoveNextImpl();
		}

		/// <summary>
		/// Sets the cursor position of the iterator to the initial position.
		/// Calls to Current before calling MoveNext() again will result in
		/// null being returned.
		/// </summary>
		public void Reset()
		{
			InitIterator();
		}

		/// <summary>
		/// Returns the enumerator for this object.
		/// </summary>
		/// <returns></returns>
		public IEnumerator<Tile> GetEnumerator()
		{
			// This returns the same instance, so every enumeration shares one cursor. Dispose
			// resets the cursor only on its first call.
			return this;
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this;
		}

		public int CurrentRow
		{
			get
			{
				ThrowIfAtUndefinedPosition();
				return currentRow.Value;
			}
			protected set { currentRow = value; }
		}

		public int CurrentColumn
		{
			get
			{
				ThrowIfAtUndefinedPosition();
				return currentColumn.Value;
			}
			protected set { currentColumn = value; }
		}

		private void ThrowIfAtUndefinedPosition()
		{
			// CurrentRow and CurrentColumn throw until MoveToFirstPosition has assigned both
			// values.
			if (!currentRow.HasValue || !currentColumn.HasValue)
			{
				throw new InvalidOperationException("If iteration has not started, the current row and column are undefined position");
			}
		}

		public TileKey CurrentTileKey
		{
			get { return new TileKey(this.CurrentRow, this.CurrentColumn); }
		}

		/// <summary>
		/// Returns the number of the iteration
		/// </summary>
		public int CurrentIteration
		{
			get { return currentIteration; }
		}

		public int TotalNumberOfIterations
		{
			get { return GetTotalNumberOfIterations(); }
		}

		public TileCollection TileCollection { get; private set; }

		private void InitIterator()
		{
			currentRow = null;
			currentColumn = null;
			currentIteration = InitialIteration;
		}

		private bool MoveNextImpl()
		{
			// With nothing to visit, the cursor and the iteration counter are left untouched.
			if (this.TotalNumberOfIterations == 0)
			{
				return false;
			}

			// This is incremented even on the call that returns false. With 3 tiles the counter
			// reads 0, 1 and 2, then 3 after the final false call.
			currentIteration++;
			if (IsAtInitialPosition)
			{
				return MoveToFirstNonSparseTile();
			}
			else
			{
				return MoveToNextNonSparseTile();
			}
		}

		private bool IsAtInitialPosition
		{
			get { return !currentRow.HasValue && !currentColumn.HasValue; }
		}

		private bool MoveToFirstNonSparseTile()
		{
			MoveToFirstPosition();
			// No tile here means a sparse position, so the search continues forward.
			bool hasNext = TileCollection.HasTileAt(CurrentRow, CurrentColumn);

			bool moveNextResult = true;
			if (!hasNext)
			{
				// Can be another sparse tile
				moveNextResult = MoveToNextNonSparseTile();
			}
			return moveNextResult;
		}

		private bool MoveToNextNonSparseTile()
		{
			bool moveNextResult = MoveToNextPosition();
			// HasTileAt is queried only after a successful move, because a failed move can leave
			// the cursor out of range.
			bool hasNext = moveNextResult ? TileCollection.HasTileAt(CurrentRow, CurrentColumn) : false;

			// Move to next non sparse tile
			while (!hasNext && moveNextResult)
			{
				moveNextResult = MoveToNextPosition();
				hasNext = moveNextResult ? TileCollection.HasTileAt(CurrentRow, CurrentColumn) : false;
			}

			return moveNextResult;
		}

		/// <summary>
		/// The count is used only to detect an empty set. Iterators limited to part of the
		/// collection override it.
		/// </summary>
		protected virtual int GetTotalNumberOfIterations()
		{
			return TileCollection.Count;
		}

		protected bool IsRowOutOfRange(int row)
		{
			return !TileCollection.IsRowInRange(row);
		}

		protected bool IsColumnOutOfRange(int column)
		{
			return !TileCollection.IsColumnInRange(column);
		}
		#region IDisposable Support
		private bool disposedValue = false; // To detect redundant calls

		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					// Dispose only resets the cursor. Later calls do nothing.
					InitIterator();
				}

				disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		#endregion

	}
}
