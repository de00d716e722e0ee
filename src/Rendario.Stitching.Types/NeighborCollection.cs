/*
 * Maps each neighbor position to at most one item, and serves as the base for the tile and
 * registration neighbor sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rendario.Stitching.Types
{
	public abstract class NeighborCollection<T> : Dictionary<AdjacentPosition, T>
	{
		public IEnumerable<AdjacentPosition> NeighborLocations
		{
			get { return Keys; }
		}

		/// <summary>
		/// Hides the base Add to reject null items. A position that is already present throws
		/// ArgumentException from the dictionary.
		/// </summary>
		public void Add(AdjacentPosition neighborLocation, T neighborItem)
		{
			if (neighborItem == null)
				throw new ArgumentNullException("neighborItem", "Null items are not allowed in neighbor collections");
			base.Add(neighborLocation, neighborItem);
		}

		/// <summary>
		/// Returns the stored positions that also appear in the argument, in this collection's
		/// order. Requested positions with no entry are skipped, and a null argument gives an empty
		/// list.
		/// </summary>
		public List<AdjacentPosition> MatchingNeighbors(IEnumerable<AdjacentPosition> neighborPositions)
		{
			if (neighborPositions == null)
				return new List<AdjacentPosition>();
			return Keys.Where(pos => neighborPositions.Contains(pos)).ToList();
		}
	}
}
