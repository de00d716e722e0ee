using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Rendario.Stitching.Types
{
    /// <summary>
    /// Holds three candidate positions per tile. PositioningMethod selects which one counts as the
    /// aligned position. Validity and pinning are tracked separately from the method.
    /// </summary>
    [DataContract]
    public class TilePositioningInfo
    {
        [DataMember]
        public PointF UnalignedPosition { get; set; }

        [DataMember]
        public PointF ManualPosition { get; set; }

        [DataMember]
        public PointF CalculatedPosition { get; set; }

        [DataMember]
        public TilePositioningMethod PositioningMethod { get; set; }

        public PointF AlignedPosition
        {
            get
            {
                // Unknown, which is set by the default constructor and by Clear, has no position
                // and throws InvalidOperationException. This also makes ToDiagnosticString throw.
                switch (this.PositioningMethod)
                {
                    case TilePositioningMethod.Unaligned:
                        return this.UnalignedPosition;
                    case TilePositioningMethod.Calculated:
                        return this.CalculatedPosition;
                    case TilePositioningMethod.Manual:
                        return this.ManualPosition;
                    default:
                        throw new InvalidOperationException("Tile has no known position info.");
                }
            }
        }
        /// <summary>
        /// Independent of PositioningMethod: a position can be Manual yet marked invalid.
        /// </summary>
        [DataMember]
        public bool IsValidPosition { get; set; }

        [DataMember]
        public bool IsPinnedPosition { get; set; }

        /// <summary>
        /// This property is used within stitching algorithms to track whether or not another manual reference needs to be made
        /// in order to unambiguously merge the grid of two Tiles.
        /// </summary>
        [DataMember]
        public bool RequiresManualCorrection { get; set; }

        /// <summary>
        /// Describes the error in the registration (i.e. how poorly the images match).
        /// The technical definition of this property is subjective and implementation-specific,
        /// but typically a score of 1 describes a poor match, while a value of 0 describes
        /// a perfect match.  The absolute bounds of this property are -infinity to +infinity.
        /// </summary>
        [DataMember]
		public double Error { get; set; }

        /// <summary>
        /// Inverse of the error -- this property describes how "confident" the stitching
        /// algorithm is that the reported error / score is accurate.
        /// </summary>
        [DataMember]
        public double Confidence { get; set; }

        /// <summary>
        /// Initializes an "Empty" position, with the Tile's method set to TilePositionMethod.Unknown
        /// to reflect this.
        /// </summary>
        public TilePositioningInfo()
            : this(PointF.Empty, PointF.Empty, PointF.Empty, TilePositioningMethod.Unknown, false)
        {
        }


        /// <summary>
        /// Initializes a valid position info to the initalPosition provided.
        /// </summary>
        public TilePositioningInfo(PointF initialPosition)
            : this(initialPosition, PointF.Empty, PointF.Empty, TilePositioningMethod.Unaligned, true)
        {
        }

        /// <summary>
        /// Initializes a valid position info to the initalPosition provided, with the Calculated position
        /// pre-populated to the value provided.
        /// </summary>
        public TilePositioningInfo(PointF initialPosition, PointF calculatedPosition)
            : this (initialPosition, calculatedPosition, PointF.Empty, TilePositioningMethod.Calculated, true)
        {
        }

        /// <summary>
        /// Initializes a position info with the specified parameters.
        /// </summary>
        /// <param name="initialPosition">x/y-position for the unaligned tile</param>
        /// <param name="calculatedPosition">x/y-position for the tile as calculated by an algorithm.</param>
        /// <param name="manualPosition">x/y-position of the tile, as moved by the user.</param>
        /// <param name="positioningMethod">Describes which x/y-position is the preferred, aligned position.</param>
        /// <param name="isValid">Indicates whether or not the calculated/manual/ or unaligned position are valid.</param>
        public TilePositioningInfo(PointF initialPosition, PointF calculatedPosition, PointF manualPosition, TilePositioningMethod positioningMethod, bool isValid)
        {
            this.UnalignedPosition = initialPosition;
            this.CalculatedPosition = calculatedPosition;
            this.ManualPosition = manualPosition;
            this.PositioningMethod = positioningMethod;
            this.IsValidPosition = isValid;
            // Pinning always starts off. RequiresManualCorrection, Error and Confidence keep their
            // default values of false and 0.
            this.IsPinnedPosition = false;
        }

        /// <summary>
        /// Intializes an instance of the position info as a clone of another.
        /// </summary>
        public TilePositioningInfo(TilePositioningInfo cloneFrom)
            : this()
        {
            // The chained constructor first sets everything to Unknown, then CopyFrom overwrites
            // all nine members. A null source throws NullReferenceException.
            CopyFrom(cloneFrom);
        }

        public void SetToUnaligned(float x, float y)
        {
            // The float overloads always mark the position valid.
            SetToUnaligned(new PointF(x, y), true);
        }

        /// <summary>
        /// Assigns reporting the position as Unaligned; (i.e. it doesn't make any effort to find the
        /// paired tile for this tile; therefore the location of the tile is based on the alignment
        /// of the existing stage).
        /// </summary>
        public void SetToUnaligned(PointF initialPosition, bool valid)
        {
            // Only the selected position is replaced. The other stored positions are kept, so
            // switching the method back restores them.
            this.UnalignedPosition = initialPosition;
            this.PositioningMethod = TilePositioningMethod.Unaligned;
            this.IsValidPosition = valid;
        }


        public void SetToCalculated(float x, float y)
        {
            SetToCalculated(new PointF(x, y), true);
        }

        /// <summary>
        /// Reports the position as the optimal x/y-position that the tile to be stitched.
        /// </summary>
        public void SetToCalculated(PointF calculatedPosition, bool valid)
        {
            this.CalculatedPosition = calculatedPosition;
            this.PositioningMethod = TilePositioningMethod.Calculated;
            this.IsValidPosition = valid;
        }

        /// <summary>
        /// Does not touch IsPinnedPosition. A pin set earlier survives, and so it does through the
        /// other setters.
        /// </summary>
        public void SetToManual(PointF manualPosition, bool valid)
        {
            this.ManualPosition = manualPosition;
            this.PositioningMethod = TilePositioningMethod.Manual;
            this.IsValidPosition = valid;
        }



        public void SetToManualAndPin(float x, float y)
        {
            this.SetToManual(new PointF(x, y), true);
            // This is the only setter that turns pinning on.
            this.IsPinnedPosition = true;
        }

        public void CopyFrom(TilePositioningInfo source)
        {
			this.UnalignedPosition = source.UnalignedPosition;
			this.CalculatedPosition = source.CalculatedPosition;
			this.ManualPosition = source.ManualPosition;
			this.PositioningMethod = source.PositioningMethod;
			this.IsValidPosition = source.IsValidPosition;
            this.IsPinnedPosition = source.IsPinnedPosition;
            this.RequiresManualCorrection = source.RequiresManualCorrection;
            this.Error = source.Error;
            this.Confidence = source.Confidence;
        }

        public string ToDiagnosticString()
        {
            // Produces, for example, "Position = {X=1, Y=2} (Manual; Valid; PINNED)".
            return string.Format("Position = {0} ({1}; {2}{3})",
                this.AlignedPosition,
                this.PositioningMethod,
                this.IsValidPosition ? "Valid" : "Invalid",
                this.IsPinnedPosition ? "; PINNED" : ""
            );
        }


        /// <summary>
        /// Leaves RequiresManualCorrection, Error and Confidence as they are. The method becomes
        /// Unknown, so AlignedPosition throws afterwards.
        /// </summary>
        public void Clear()
        {
            this.PositioningMethod = TilePositioningMethod.Unknown;
            this.UnalignedPosition = PointF.Empty;
            this.CalculatedPosition = PointF.Empty;
            this.ManualPosition = PointF.Empty;
            this.IsPinnedPosition = false;
            this.IsValidPosition = false;
        }

        /// <summary>
        /// Keeps UnalignedPosition and returns to it as a valid, unpinned position, discarding the
        /// calculated and manual positions.
        /// </summary>
        public void ResetToInitial()
        {
            this.PositioningMethod = TilePositioningMethod.Unaligned;
            this.CalculatedPosition = PointF.Empty;
            this.ManualPosition = PointF.Empty;
            this.IsPinnedPosition = false;
            this.IsValidPosition = true;
        }
    }
}
