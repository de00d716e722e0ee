using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Rendario.Stitching.Types
{
    /// <summary>
    /// Describes a relative-position-based mapping of one Tile to its neighbor Tile.
    /// Since this object maps two Tiles together with a positional-offset, it only
    /// stores a <see cref="TileKey"/> reference of the Tiles -- not the actual tiles themselves.
    /// This allows the stitching algorithms to generate this mapping information prior to
    /// actually moving any <see cref="Tile"/> positions on-screen.
    /// </summary>
    /// see also: <see cref="TileKey"/>; <see cref="Tile.AdjacentTiles"/>
    [DataContract]
	public sealed class TileRegistration
	{
        /// <summary>
        /// One instance is shared by a registration and its Inverse, so setting IsValid, Score,
        /// RegistrationMethod or ValidationMessage on either side shows on both. RelativePosition
        /// is not shared; its setter mirrors it instead.
        /// </summary>
        class SharedState
        {
            public bool IsValid;
            public TileRegistrationMethod RegistrationMethod;
			public double Score;
            public string ValidationMessage;
        }
        SharedState sharedState;

        /// <summary>
        /// TileRegistrationKey - a uniquely-identifying key which is used by the 
        /// stitching algorithms to optimize performance of parallel thread
        /// processing.  Storing completed registrations in a dictionary that's
        /// keyed off this class allows the algorithm to check quickly for existence
        /// of a completed algorithm.
        /// </summary>
        public class TileRegistrationKey
        {
            public TileKey ReferenceTile { get; private set; }
            public TileKey Tile { get; private set; }

            public TileRegistrationKey(TileKey tileA, TileKey tileB)
            {
                this.ReferenceTile = tileA;
                this.Tile = tileB;
            }
        }

        /// <summary>
        /// TileRegistrationKeyComparer -- orders registration keys by their reference tile first,
        /// then by their tile.
        /// </summary>
        public class TileRegistrationKeyComparer : IComparer<TileRegistrationKey>, IComparer<TileRegistration>
        {
            #region IComparer<TileRegistrationKey> Members

            /// <summary>
            /// Orders by ReferenceTile, then by Tile, using TileKey.TileKeyComparer. It returns
            /// only -1, 0 or 1.
            /// </summary>
            public int Compare(TileRegistrationKey x, TileRegistrationKey y)
            {
                TileKey.TileKeyComparer comparer = new TileKey.TileKeyComparer();
                if (comparer.Compare(x.ReferenceTile, y.ReferenceTile) < 0)
                {
                    return -1;
                }
                else if (comparer.Compare(x.ReferenceTile, y.ReferenceTile) == 0)
                {
                    if (comparer.Compare(x.Tile, y.Tile) < 0)
                    {
                        return -1;
                    }
                    else if (comparer.Compare(x.Tile, y.Tile) == 0)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    return 1;
                }
            }

            #endregion

            #region IComparer<TileRegistration> Members

            public int Compare(TileRegistration x, TileRegistration y)
            {
                return this.Compare(x.Key, y.Key);
            }

            #endregion
        }

        [DataMember]
        public TileKey ReferenceTile { get; private set; }

        [DataMember]
        public TileKey Tile { get; private set; }

        /// <summary>
        /// Not serialized; OnDeserialized rebuilds it from the two keys.
        /// </summary>
        public TileRegistrationKey Key { get; private set; }

        /// <summary>
        /// Each side of the pair stores its own offset, and the inverse holds the negation. For
        /// example, (10, -3) on one side is (-10, 3) on the other.
        /// </summary>
        PointF relativePosition;

        [DataMember]
        public PointF RelativePosition
        {
            get
            {
                return this.relativePosition;
            }
            set
            {
                this.relativePosition = value;
                UpdateInverseIfApplicable(value);
            }
        }

        void UpdateInverseIfApplicable(PointF relativePosition)
        {
            if (this.Inverse != null)
            {
                // Writes the field rather than the property. Otherwise the inverse's setter would
                // call back into this instance without end.
                this.Inverse.relativePosition = new PointF(-relativePosition.X, -relativePosition.Y);
            }
        }

        [DataMember]
        public bool IsValid
        {
            get
            {
                return this.sharedState.IsValid;
            }
            set
            {
                this.sharedState.IsValid = value;
            }
        }

        [DataMember]
        public double Score
        {
            get
            {
                return this.sharedState.Score;
            }
            set
            {
                this.sharedState.Score = value;
            }
        }

        [DataMember]
        public TileRegistrationMethod RegistrationMethod
        {
            get
            {
                return this.sharedState.RegistrationMethod;
            }
            set
            {
                this.sharedState.RegistrationMethod = value;
            }
        }

        /// <summary>
        /// Not a data member, so the message is lost when the registration is serialized.
        /// </summary>
        public string ValidationMessage
        {
            get
            {
                return this.sharedState.ValidationMessage;
            }
            set
            {
                this.sharedState.ValidationMessage = value;
            }
        }

        /// <summary>
        /// Returns an inverse-mapping representation of the current Tile's registration.
        /// The Inverse of the Registration between Tiles "A" and "B" is that of Tile B
        /// having a relative position to Tile A.  The current registration represents
        /// the case where Tile A has a relative position to Tile B.
        /// 
        /// Note: The Inverse registration shares a commonly-stored shared state with the 
        /// original registration so that, assigning the registration of "A" to "B" triggers a change
        /// in the registration of "B" to "A".
        /// </summary>
        public TileRegistration Inverse { get; private set; }

        public TileRegistration(Tile referenceTile, Tile tile) : this(referenceTile.TileKey, tile.TileKey)
        {
        }

        /// <summary>
        /// Initializes a registration stub into which relative position and score information will eventually be filled in.
        /// </summary>
        public TileRegistration(TileKey referenceTile, TileKey tile)
            : this(referenceTile, tile, PointF.Empty, 1.00, true)
        {
        }


        public TileRegistration(TileRegistration copyFrom)
            : this(copyFrom.ReferenceTile, copyFrom.Tile, copyFrom.RelativePosition, copyFrom.Score, copyFrom.IsValid)
        {
            // The main constructor always sets Algorithm, so the source's method has to be
            // restored afterwards. The copy gets its own shared state and Inverse, independent of
            // copyFrom.
            this.RegistrationMethod = copyFrom.RegistrationMethod;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TileRegistration"/> class.
        /// </summary>
        public TileRegistration(Tile referenceTile, Tile tile, PointF relativePositionOfTileToReferenceTile, double score, bool isValid)
            : this(referenceTile.TileKey, tile.TileKey, relativePositionOfTileToReferenceTile, score, isValid)
        {
        }

        /// <summary>
        /// Registers another tile by a relative offset perpendicular to the AdjacentReferencePosition parameter.
        /// For example, if the adjacent position is "Left", then the relative position offset should be a non-zero
        /// x paramater value, and likewise, if the adjacent position is "Above", then the relative position offset should
        /// be a non-zero y value.  
        /// </summary>
        public TileRegistration(AdjacentPosition referenceNeighbor, Tile tile, PointF relativePositionToNeighbor, double score, bool isValid)
            : this (TileKey.GetNeighborKey(tile.TileKey, referenceNeighbor), tile.TileKey, relativePositionToNeighbor, score, isValid)
        {}


        public TileRegistration(TileKey referenceTile, TileKey tile, PointF relativePositionOfTileToReferenceTile, double score, bool isValid)
            : this()
        {
            // Order matters here. The Inverse is created before RelativePosition is assigned, so
            // the setter mirrors the offset into it. At creation the inverse still holds the
            // negated empty point.
            this.Tile = tile;
            this.ReferenceTile = referenceTile;
            this.Key = new TileRegistrationKey(this.ReferenceTile, this.Tile);
            this.sharedState.Score = score;
            this.sharedState.IsValid = isValid;
            // New registrations always start as Algorithm; callers change it afterwards.
            this.sharedState.RegistrationMethod = TileRegistrationMethod.Algorithm;
            this.Inverse = CreateInverse(this);
            this.RelativePosition = relativePositionOfTileToReferenceTile;
        }


        private TileRegistration()
        {
            this.sharedState = new SharedState();
            // With Inverse null, the RelativePosition setter does not mirror. CreateInverse relies
            // on this until it links the pair.
            this.Inverse = null;
        }


        /// <summary>
        /// Used by the stitching algorithm to ensure that grids can be merged together,
        /// even if their grid key positions have different indexes; simply acts to wholesale-offset
        /// the existing position/row/column for the tile being registered.
        /// </summary>
        public TileRegistration CreateMoved(int moveX, int moveY)
        {
            // Both keys shift by the same offset, so the relative position and score carry over.
            // The copy has its own shared state.
            TileRegistration copy = new TileRegistration(this);
            copy.Tile = this.Tile.GetMoved(moveX, moveY);
            copy.ReferenceTile = this.ReferenceTile.GetMoved(moveX, moveY);
            copy.Key = new TileRegistrationKey(copy.ReferenceTile, copy.Tile);
            // The inverse built by the copy constructor still has the unshifted keys, so it is
            // rebuilt.
            copy.Inverse = CreateInverse(copy);
            return copy;
        }

        private static TileRegistration CreateInverse(TileRegistration original)
        {
            TileRegistration inverted = new TileRegistration();
            inverted.Tile = original.ReferenceTile;
            inverted.ReferenceTile = original.Tile;
            inverted.Key = new TileRegistrationKey(inverted.ReferenceTile, inverted.Tile);
            inverted.sharedState = original.sharedState;
            inverted.RelativePosition = new PointF(-original.RelativePosition.X, -original.RelativePosition.Y);
            inverted.Inverse = original;
            return inverted;
        }

        /// <summary>
        /// Runs before members are read. DataContractSerializer does not run constructors, so
        /// without this the IsValid and Score setters would hit a null sharedState.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            this.sharedState = new SharedState();
            this.Inverse = null;
        }

        [OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            // Only one side of the pair is stored. Key and Inverse are rebuilt once the keys and
            // offset have been read.
            this.Key = new TileRegistrationKey(this.ReferenceTile, this.Tile);
            this.Inverse = CreateInverse(this);
        }

        /// <summary>
        /// This method is invoked by the owning tile when the tile's key is changed.
        /// It allows the registration class (which is typically owned by two different tiles,
        /// based on its Nominal/Inverse status) to update itself with the new key while
        /// maintaining a shared state of its relative position and score.
        /// </summary>
        public void TileMovedTo(int newRow, int newColumn)
        {
            // Keeps the Inverse consistent: the inverse's reference is this tile. The inverse key
            // is (this.Tile, this.ReferenceTile), which matches its own (ReferenceTile, Tile).
            this.Tile = new TileKey(newRow, newColumn);
            this.Key = new TileRegistrationKey(this.ReferenceTile, this.Tile);
            if (this.Inverse != null)
            {
                // the inverse pair means that the other tile is the reference tile to the current tile.
                this.Inverse.ReferenceTile = this.Tile;
                this.Inverse.Key = new TileRegistrationKey(this.Tile, this.ReferenceTile);
            }
        }

        /// <summary>
        /// This method is invoked by the owning tile when the tile's reference-tile key is changed.
        /// It allows the registration class (which is typically owned by two different tiles,
        /// based on its Nominal/Inverse status) to update itself with the new key while
        /// maintaining a shared state of its relative position and score.
        /// </summary>
        public void ReferenceTileMovedTo(int newRow, int newColumn)
        {
            // Mirror of TileMovedTo: the inverse's Tile is this registration's reference.
            this.ReferenceTile = new TileKey(newRow, newColumn);
            this.Key = new TileRegistrationKey(this.ReferenceTile, this.Tile);
            if (this.Inverse != null)
            {
                // the inverse pair means that the other tile is the reference tile to the current tile.
                this.Inverse.Tile = this.ReferenceTile;
                this.Inverse.Key = new TileRegistrationKey(this.Tile, this.ReferenceTile);
            }
        }

        internal bool IsNominal
        {
            get
            {
                // Of a pair with distinct keys, exactly one side is nominal. With identical keys,
                // both sides are.
                return IsDefaultOrdering(this.ReferenceTile, this.Tile);
            }
        }

        internal TileRegistration NominalRegistration
        {
            get
            {
                // Lets either side of a pair map to one canonical instance, for example when
                // storing or comparing registrations.
                return (IsNominal ? this : this.Inverse);
            }
        }

        /// <summary>
        /// Utility method to determine whether an A->B registration sense is preferred over a
        /// B->A registration.  The preferred ordering will place Tile A either to the left of Tile B, or above Tile B.
        /// </summary>
        public static bool IsDefaultOrdering(TileKey referenceTile, TileKey tile)
        {
            // Uses <= so identical keys count as default ordering.
            return referenceTile.CompareTo(tile) <= 0;
        }

        public bool IsHorizontal
        {
            get
            {
                // With identical keys, IsHorizontal and IsVertical are both true.
                return this.ReferenceTile.Row == this.Tile.Row;
            }
        }

        public bool IsVertical
        {
            get
            {
                return this.ReferenceTile.Column == this.Tile.Column;
            }
        }

        public bool IsDiagonal
        {
            get
            {
                return !IsHorizontal && !IsVertical;
            }
        }

        public bool IsSameRegistration(TileRegistration registration)
        {
            // The argument order is tile first, then reference.
            return IsSameRegistration(registration.Tile, registration.ReferenceTile);
        }
        public bool IsSameRegistration(Tile tile, Tile referenceTile)
        {
            return Tile == tile.TileKey && ReferenceTile == referenceTile.TileKey;
        }

        public bool IsSameRegistration(TileKey tileKey, TileKey referenceTileKey)
        {
            return Tile == tileKey && ReferenceTile == referenceTileKey;
        }

        /// <remarks>
        /// To test against whether or not this class is the inverse of another, use IsInverseRegistrationOf().
        /// Its important to use Inverse registration comparison, rather than casting to Nominal registration value
        /// or comparing against IsInverse value directly, since this way the correct inverse value will be recorded
        /// even if the inverse is passed as a nominal registration value.
        /// See also <see cref="IsInverseRegistrationOf(TileRegistration)"/>
        /// </remarks>
        public bool IsInverseRegistrationOf(TileRegistration registration)
        {
            // True when this registration's Tile is the other's reference and this ReferenceTile
            // is the other's Tile, regardless of which side is nominal.
            return IsSameRegistration(registration.ReferenceTile, registration.Tile);
        }
        public bool IsInverseRegistrationOf(Tile tile, Tile referenceTile)
        {
            // The tiles are swapped on purpose, so this checks this.Tile against referenceTile.
            return IsSameRegistration(referenceTile, tile);
        }
        public bool IsInverseRegistrationOf(TileKey tileKey, TileKey referenceTileKey)
        {
            return IsSameRegistration(referenceTileKey, tileKey);
        }

        public override string ToString()
        {
            return string.Format("reference={0}; tile={1}; relative position={2}; score={3}; {4}",
                this.ReferenceTile,
                this.Tile,
                this.RelativePosition,
                this.Score,
                this.IsValid ? "Valid" : "Invalid");
        }
    }
}
