/*
 * Holds neighbor registrations keyed by position around a center tile key. Its views keep only
 * valid registrations or a chosen subset of positions. Each view is a new collection that shares
 * the same TileRegistration objects and center key.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Rendario.Stitching.Types
{
	public class NeighborRegistrationCollection : NeighborCollection<TileRegistration>
	{
		public NeighborRegistrationCollection(TileKey centerTile)
		{
			CenterTile = centerTile;
		}

		public TileKey CenterTile { get; private set; }

		public IEnumerable<TileRegistration> Registrations
		{
			get { return Values; }
		}

		public int CountValid
		{
			get { return this.Count(item => item.Value.IsValid); }
		}

		public NeighborRegistrationCollection ValidRegistrations
		{
			get
			{
				var validCollection = new NeighborRegistrationCollection(CenterTile);
				foreach (var item in this)
				{
					if (item.Value.IsValid)
						validCollection.Add(item.Key, item.Value);
				}
				return validCollection;
			}
		}

		public bool HasOnlyInvalidRegistrations
		{
			// False for an empty collection. True only when at least one registration exists and
			// none of them is valid.
			get { return Count > 0 && CountValid == 0; }
		}

		/// <summary>
		/// Builds the registration and stores it under the same position it names, so a second
		/// registration for that position throws.
		/// </summary>
		public void Add(AdjacentPosition referenceNeighbor, Tile tile, PointF relativePositionToNeighbor,
			double score, bool isValid)
		{
			TileRegistration element = new TileRegistration(referenceNeighbor, tile,
				relativePositionToNeighbor, score, isValid);
			this.Add(referenceNeighbor, element);
		}

		public NeighborRegistrationCollection Filter(params AdjacentPosition[] neighborsToInclude)
		{
			var newCollection = new NeighborRegistrationCollection(CenterTile);
			foreach (var correspondingLocation in MatchingNeighbors(neighborsToInclude))
			{
				newCollection.Add(correspondingLocation, this[correspondingLocation]);
			}
			return newCollection;
		}
	}
}
