using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Rendario.Stitching.Types
{
    /// <summary>
    /// TileKey - a value type for storting a referece to a Tile's position in a tile grid.
    /// </summary>
    [DataContract]
    public struct TileKey : IComparable<TileKey>
    {
        [DataMember]
        public int Row { get; private set; }

        [DataMember]
        public int Column { get; private set; }

        /// <summary>
        /// Initializes an instance of a key based on a specific row and column
        /// </summary>
        public TileKey(int row, int column)
            : this()
        {
            Row = row;
            Column = column;
        }

        /// <summary>
        /// Returns another <see cref="TileKey"/> reference representing the position of an adjacent Tile.
        /// For example, GetMoved(0, -1) returns a key representing the Tile above the current key's position.  Note that
        /// this method calculates the move relative to the Tile's per-row/per-column position, rather than using the absolute
        /// x/y position.  If you need to move by the latter metric, use the x/y-position-specific TilePositioningInfo property
        /// Tile.PositioningInfo.AlignedPosition.
        /// </summary>
        public TileKey GetMoved(int moveX, int moveY)
        {
            // TileKey is a struct, so this assignment copies it and the original key is left
            // unchanged.
            TileKey moved = this;
            // moveX changes Column and moveY changes Row. MoveTo takes row first, so watch the
            // argument order.
            moved.Column += moveX;
            moved.Row += moveY;
            return moved;
        }

        /// <summary>
        /// This routine modifies the current TileKey's position.  See GetMoved() for more info.
        /// </summary>
        public void Move(int moveX, int moveY)
        {
            // This mutates in place. Called on a key returned from a property or held in a
            // readonly field, it changes only a temporary copy.
            Column += moveX;
            Row += moveY;
        }

        /// <summary>
        /// Used mostly in diagnostic code, this method ensures the key now points to a specific row/column position.
        /// </summary>
        public void MoveTo(int newRow, int newColumn)
        {
            Column = newColumn;
            Row = newRow;
        }


        /// <summary>
        /// Returns a readable version of this structure's contents
        /// </summary>
        public override string ToString()
        {
            return string.Format("(row={0},column={1})", Row, Column);
        }

        /// <summary>
        /// Returns a the <see cref="TileKey"/> representing the Tile next to the referenced 
        /// source Tile in the direction specified by the parameter <see cref="neighborLocation"/>.
        /// </summary>
        public static TileKey GetNeighborKey(TileKey tile, AdjacentPosition neighborLocation)
        {
            // Invalid positions throw before any coordinate is computed.
            if (neighborLocation.IsValidPosition() == false)
            {
                throw new NotSupportedException(string.Format("{0} is not supported by this method", neighborLocation));
            }

            int column = tile.Column;
            int row = tile.Row;

            // The four checks are independent ifs, so a position reporting both upwards and
            // rightwards moves both axes. For example, (row=2,column=3) becomes (row=1,column=4).
            if (neighborLocation.IsRightwards())
            {
                column++;
            }

            if (neighborLocation.IsLeftwards())
            {
                column--;
            }

            // Rows grow downwards, so moving up decrements Row.
            if (neighborLocation.IsUpwards())
            {
                row--;
            }
            if (neighborLocation.IsDownwards())
            {
                row++;
            }

            return new TileKey(row, column);
        }

        public override bool Equals(object obj)
        {
            return (obj is TileKey) && this == (TileKey)obj;
        }

        public override int GetHashCode()
        {
            // Keys with swapped values, such as (2,5) and (5,2), share a hash, and any key with
            // Row equal to Column hashes to 0. The == operator still decides equality.
            return this.Row.GetHashCode() ^ this.Column.GetHashCode();
        }

        public static bool operator ==(TileKey key1, TileKey key2)
        {
            return key1.Column == key2.Column && key1.Row == key2.Row;
        }

        public static bool operator !=(TileKey key1, TileKey key2)
        {
            return !(key1 == key2);
        }

        public int CompareTo(TileKey other)
        {
            // A new comparer is allocated on every comparison.
            return new TileKeyComparer().Compare(this, other);
        }

        #region TileComparer
        public class TileKeyComparer : IComparer<TileKey>
        {
            public int Compare(TileKey x, TileKey y)
            {
                // The order is row-major: Row decides first and Column only breaks ties, so (1,9)
                // sorts before (2,0).
                if (x.Row < y.Row)
                {
                    return -1;
                }
                if (x.Row == y.Row)
                {
                    if (x.Column < y.Column)
                    {
                        return -1;
                    }
                    if (x.Column == y.Column)
                    {
                        return 0;
                    }
                    return 1;
                }
                return 1;
            }
        }
        #endregion

    }
}
