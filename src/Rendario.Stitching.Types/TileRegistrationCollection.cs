/*
 * Keeps the registrations between pairs of tiles in a sorted dictionary and treats a registration
 * and its inverse as the same pair. Every lookup tries the forward key first and then the reversed
 * key, so the order in which callers name two tiles does not matter. Mutating and lookup methods
 * take syncLock, and the private helpers they call assume the lock is already held. Neighbour
 * queries build tile keys from AdjacentPosition values and return registrations directed towards
 * the given tile. The dictionary is rebuilt from a flat array when the object is deserialized, and
 * SaveToXml and LoadFromXml write and read that form with DataContractSerializer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;


namespace Rendario.Stitching.Types
{
	/// <summary>
	/// This class holds all the registrations required to
	/// stitch a set of tiles.
	/// </summary>
	[DataContractAttribute]
	public class TileRegistrationCollection : IEnumerable<TileRegistration>
	{
		/// <summary>
		/// Every public operation that reads or changes the dictionary locks on this object.
		/// InitCollection replaces it, so it must be valid again after deserialization.
		/// </summary>
		private object syncLock = new object();

		/// <summary>
		/// Holds at most one entry per tile pair, stored under whichever orientation was added.
		/// Entries are ordered by TileRegistrationKeyComparer, which also fixes the enumeration
		/// order.
		/// </summary>
		private SortedDictionary<TileRegistration.TileRegistrationKey, TileRegistration> collection;
		/// <summary>
		/// This array is the only serialized member. It is filled just before writing and read back
		/// into the dictionary just after reading.
		/// </summary>
		[DataMember(Name = "_registrationsForSerialization")]
		private TileRegistration[] registrationsForSerialization;

		public TileRegistrationCollection()
		{
			InitCollection();
		}

		/// <summary>
		/// Deserialization through DataContractSerializer runs neither the constructor nor field
		/// initializers, so OnDeserialized calls this to recreate both the dictionary and the lock.
		/// </summary>
		private void InitCollection()
		{
			collection = new SortedDictionary<TileRegistration.TileRegistrationKey, TileRegistration>(
			  new TileRegistration.TileRegistrationKeyComparer());
			syncLock = new object();
		}

		public int Count
		{
			get { return collection.Count; }
		}

		public int CountValid
		{
			get { return collection.Values.Count(item => item.IsValid); }
		}

		/// <summary>
		/// Derived rather than stored. For example, 10 entries with 7 valid gives 3.
		/// </summary>
		public int CountInvalid
		{
			get { return Count - CountValid; }
		}

		public void Clear()
		{
			lock (syncLock)
			{
				collection.Clear();
			}
		}

		public void Add(TileRegistration registration)
		{
			lock (syncLock)
			{
				// FindRegistration checks both orientations, so adding B->A when A->B is already
				// stored is rejected here.
				TileRegistration existingRegistration = FindRegistration(registration.ReferenceTile, registration.Tile);
				if (existingRegistration != null)
				{
					throw new ArgumentException("Registration (or its inverse) is already in the collection");
				}

				// The entry is stored under the key of the NominalRegistration form, and every
				// later lookup uses that key.
				TileRegistration newRegistration = registration.NominalRegistration;
				collection.Add(newRegistration.Key, newRegistration);
			}
		}

		public void Remove(TileKey tileA, TileKey tileB)
		{
			lock (syncLock)
			{
				// The pair may be stored as tileB->tileA, so the stored entry's own Key is removed
				// rather than a key built from the arguments.
				TileRegistration existingRegistration = FindNominalRegistration(tileA, tileB);
				if (existingRegistration == null)
				{
					ThrowRegistrationNotInCollection(tileA, tileB);
					return;
				}
				collection.Remove(existingRegistration.Key);
			}
		}

		private static void ThrowRegistrationNotInCollection(TileKey tileA, TileKey tileB)
		{
			// Callers that use this helper to report a failed lookup rely on it always throwing
			// KeyNotFoundException.
			throw new KeyNotFoundException(
			  string.Format("Registration between tiles {0} and {1} not in collection", tileA, tileB));
		}

		/// <summary>
		/// Acts as an upsert. Any entry for the pair in either orientation is removed first, so
		/// replacing with the reversed orientation does not leave two entries for one pair.
		/// </summary>
		public void Replace(TileRegistration newRegistration)
		{
			lock (syncLock)
			{
				TileRegistration existingRegistration =
				  FindNominalRegistration(newRegistration.ReferenceTile, newRegistration.Tile);
				if (existingRegistration != null)
				{
					collection.Remove(existingRegistration.Key);
				}
				TileRegistration nominalRegistration = newRegistration.NominalRegistration;
				collection.Add(nominalRegistration.Key, nominalRegistration);
			}
		}

		/// <summary>
		/// When the arrangement of tiles changes, then the
		/// reg's referencing the old row,column have to be
		/// updated to reference the new row, column
		/// </summary>
		/// <param name="oldRow"></param>
		/// <param name="oldColumn"></param>
		/// <param name="newRow"></param>
		/// <param name="newColumn"></param>
		public void MoveTile(int oldRow, int oldColumn, int newRow, int newColumn)
		{
			// Registrations are matched only against this old position. After the move they refer
			// to (newRow, newColumn).
			TileKey oldKey = new TileKey(oldRow, oldColumn);
			lock (syncLock)
			{
				// Matches are gathered first and the dictionary is changed afterwards, because
				// changing a SortedDictionary while enumerating it throws
				// InvalidOperationException.
				List<TileRegistration> registrationsWithTile = new List<TileRegistration>();
				List<TileRegistration> registrationsWithReferenceTile = new List<TileRegistration>();

				// first, build up the lists
				foreach (KeyValuePair<TileRegistration.TileRegistrationKey, TileRegistration> item in collection)
				{
					// The else-if puts each registration in at most one list. An entry whose tile
					// and reference tile both equal oldKey is only handled as a moved Tile.
					if (item.Key.Tile.Equals(oldKey))
					{
						registrationsWithTile.Add(item.Value);
					}
					else if (item.Key.ReferenceTile.Equals(oldKey))
					{
						registrationsWithReferenceTile.Add(item.Value);
					}
				}

				// then update the records
				foreach (TileRegistration registration in registrationsWithTile)
				{
					// The entry is removed while it still has its old key. It is reinserted under
					// the key read after the move, because the move changes its tile coordinates.
					collection.Remove(registration.Key);
					registration.TileMovedTo(newRow, newColumn);
					// edge case -- reference tile could be the
					// same as the tile
					if (!registration.ReferenceTile.Equals(registration.Tile))
					{
						// The indexer overwrites an entry already stored under the new key instead
						// of throwing. For example, moving (2,3) to (2,4) while (2,2)->(2,4)
						// exists replaces that entry.
						collection[registration.Key] = registration;
					}
				}

				foreach (TileRegistration registration in registrationsWithReferenceTile)
				{
					// Same remove, update and reinsert sequence as above, applied to registrations
					// that use the old position as their reference tile.
					collection.Remove(registration.Key);
					registration.ReferenceTileMovedTo(newRow, newColumn);
					// If a registration ends up linking a tile to itself, it is dropped instead of
					// being reinserted.
					if (!registration.ReferenceTile.Equals(registration.Tile))
					{
						collection[registration.Key] = registration;
					}
				}
			}
		}

		public bool HasRegistrations(Tile tile)
		{
			return HasRegistrations(tile.TileKey);
		}

		public bool HasRegistrations(TileKey tileKey)
		{
			// True when at least one of the eight neighbour positions has a registration with this
			// tile, in either orientation.
			return (GetRegistrationsToNeighbors(tileKey).Count > 0);
		}

		public bool ContainsRegistration(Tile tile, AdjacentPosition neighbor)
		{
			return ContainsRegistration(tile.TileKey, neighbor);
		}

		public bool ContainsRegistration(TileKey tileKey, AdjacentPosition neighbor)
		{
			// Turns the adjacent position into a concrete tile key, then checks that pair in both
			// orientations.
			TileKey registrationKey = TileKey.GetNeighborKey(tileKey, neighbor);
			return ContainsRegistration(tileKey, registrationKey);
		}

		public bool ContainsRegistration(TileKey tileA, TileKey tileB)
		{
			return HasRegistrationThreadSafe(tileA, tileB);
		}

		private bool HasRegistrationThreadSafe(TileKey tileA, TileKey tileB)
		{
			lock (syncLock)
			{
				return HasRegistrationNoLock(tileA, tileB);
			}
		}

		/// <summary>
		/// Callers must already hold syncLock. GetRegisteredNeighbors calls this inside its own
		/// lock.
		/// </summary>
		private bool HasRegistrationNoLock(TileKey tileA, TileKey tileB)
		{
			return (FindRegistration(tileA, tileB) != null);
		}

		public TileRegistration GetRegistration(Tile referenceTile, Tile tile)
		{
			return GetRegistration(referenceTile.TileKey, tile.TileKey);
		}

		public TileRegistration GetRegistration(AdjacentPosition referenceNeighbor, Tile tile)
		{
			return GetRegistration(referenceNeighbor, tile.TileKey);
		}

		public TileRegistration GetRegistration(AdjacentPosition referenceNeighbor, TileKey tileKey)
		{
			// The reference tile is the neighbour at referenceNeighbor relative to tileKey. The
			// result is oriented from that neighbour to tileKey, inverted if it is stored the
			// other way round.
			TileKey referenceKey = TileKey.GetNeighborKey(tileKey, referenceNeighbor);
			return GetRegistration(referenceKey, tileKey);
		}

		public TileRegistration GetRegistration(TileKey referenceTile, TileKey tileKey)
		{
			lock (syncLock)
			{
				TileRegistration registration = FindRegistration(referenceTile, tileKey);
				if (registration == null)
				{
					ThrowRegistrationNotInCollection(referenceTile, tileKey);
				}
				return registration;
			}
		}

		public bool TryGetRegistration(AdjacentPosition referenceNeighbor, Tile tile, out TileRegistration registration)
		{
			return TryGetRegistration(referenceNeighbor, tile.TileKey, out registration);
		}

		/// <summary>
		/// Returns false with registration set to null when neither orientation is stored. Unlike
		/// GetRegistration, it does not throw.
		/// </summary>
		public bool TryGetRegistration(TileKey referenceTile, TileKey tile, out TileRegistration registration)
		{
			lock (syncLock)
			{
				registration = FindRegistration(referenceTile, tile);
			}

			return (registration != null);
		}

		public bool TryGetRegistration(AdjacentPosition referenceNeighbor, TileKey tileKey, out TileRegistration registration)
		{
			TileKey referenceKey = TileKey.GetNeighborKey(tileKey, referenceNeighbor);
			return TryGetRegistration(referenceKey, tileKey, out registration);
		}

		/// <summary>
		/// Returns the entry exactly as stored, without turning it to match the requested
		/// orientation. This differs from GetRegistration.
		/// </summary>
		public TileRegistration GetNominalRegistration(TileKey referenceTile, TileKey tile)
		{
			lock (syncLock)
			{
				TileRegistration registration = FindNominalRegistration(referenceTile, tile);
				if (registration == null)
				{
					ThrowRegistrationNotInCollection(referenceTile, tile);
				}
				return registration;
			}
		}

		public List<AdjacentPosition> GetRegisteredNeighbors(Tile tile)
		{
			return GetRegisteredNeighbors(tile.TileKey);
		}


		public List<AdjacentPosition> GetRegisteredNeighbors(TileKey tileKey)
		{
			lock (syncLock)
			{
				List<AdjacentPosition> neighborsWithRegistrations = new List<AdjacentPosition>();
				// Positions are reported in the order given by AdjacentPositions.AllPositions.
				foreach (AdjacentPosition directionIndex in AdjacentPositions.AllPositions)
				{
					TileKey neighborKey = TileKey.GetNeighborKey(tileKey, directionIndex);

					// a registration exists if there is
					// a registration from A to B or from B to A
					if (HasRegistrationNoLock(tileKey, neighborKey))
					{
						neighborsWithRegistrations.Add(directionIndex);
					}
				}

				return neighborsWithRegistrations;
			}
		}

		public NeighborRegistrationCollection GetRegistrationsToNeighbors(Tile tile)
		{
			return GetRegistrationsToNeighbors(tile.TileKey);
		}

		public NeighborRegistrationCollection GetRegistrationsToNeighbors(TileKey tileKey)
		{
			return GetRegistrationsToNeighbors(tileKey, AdjacentPositions.AllPositions);
		}

		/// <summary>
		/// A null filter includes every position. An empty array includes none, so an explicit
		/// empty params call returns an empty collection.
		/// </summary>
		public NeighborRegistrationCollection GetRegistrationsToNeighbors(TileKey tileKey, params AdjacentPosition[] neighborsToInclude)
		{
			NeighborRegistrationCollection neighborRegistrations = new NeighborRegistrationCollection(tileKey);
			lock (syncLock)
			{
				// Each of the eight positions is checked in a fixed order under a single lock, so
				// the result reflects one consistent state of the dictionary.
				AddNeighborRegistrationIfExisting(neighborRegistrations, tileKey, AdjacentPosition.Left, neighborsToInclude);
				AddNeighborRegistrationIfExisting(neighborRegistrations, tileKey, AdjacentPosition.Right, neighborsToInclude);
				AddNeighborRegistrationIfExisting(neighborRegistrations, tileKey, AdjacentPosition.Top, neighborsToInclude);
				AddNeighborRegistrationIfExisting(neighborRegistrations, tileKey, AdjacentPosition.Bottom, neighborsToInclude);
				AddNeighborRegistrationIfExisting(neighborRegistrations, tileKey, AdjacentPosition.TopLeft, neighborsToInclude);
				AddNeighborRegistrationIfExisting(neighborRegistrations, tileKey, AdjacentPosition.TopRight, neighborsToInclude);
				AddNeighborRegistrationIfExisting(neighborRegistrations, tileKey, AdjacentPosition.BottomLeft, neighborsToInclude);
				AddNeighborRegistrationIfExisting(neighborRegistrations, tileKey, AdjacentPosition.BottomRight, neighborsToInclude);
			}

			return neighborRegistrations;
		}


        /// <summary>
        /// The target is typed as a Dictionary keyed by position, so the
        /// NeighborRegistrationCollection passed in is filled through that dictionary's Add. Each
        /// position is added at most once per call.
        /// </summary>
        private void AddNeighborRegistrationIfExisting(Dictionary<AdjacentPosition, TileRegistration> neighborRegistrations, TileKey tile, AdjacentPosition neighborLocation, AdjacentPosition[] filter)
		{
			if ((filter != null) && !filter.Contains(neighborLocation))
			{
				return;
			}

			TileKey neighborKey = TileKey.GetNeighborKey(tile, neighborLocation);
			TileRegistration registration = FindRegistration(neighborKey, tile);
			if (registration != null)
			{
				// findRegistration takes the reference to reference tile - so the return value
				// is reference tile = neighbor, tile = tile
				// so the right registration to return is the registration[neighbor -> tile]
				// this results in the registrations TO this tile, rather than
				// from it
				neighborRegistrations.Add(neighborLocation, registration);
			}
		}

		/// <summary>
		/// Returns the inverses of the registrations between the tile and its neighbors.
		/// </summary>
		/// <param name="tile"></param>
		public NeighborRegistrationCollection GetNeighborRegistrationsToTile(Tile tile)
		{
			return GetNeighborRegistrationsToTile(tile.TileKey);
		}

		public NeighborRegistrationCollection GetNeighborRegistrationsToTile(TileKey tileKey)
		{
			// Each registration from a neighbour to the tile is replaced by its Inverse, so the
			// results run from the tile towards each neighbour.
			NeighborRegistrationCollection neighborRegistrations = GetRegistrationsToNeighbors(tileKey);
			NeighborRegistrationCollection collection = new NeighborRegistrationCollection(tileKey);

			foreach (KeyValuePair<AdjacentPosition, TileRegistration> item in neighborRegistrations)
			{
				collection.Add(item.Key, item.Value.Inverse);
			}

			return collection;
		}

		public double RatioValidNeighborRegistrations(Tile tile)
		{
			NeighborRegistrationCollection registrations = GetNeighborRegistrationsToTile(tile);
			// With no registered neighbours this returns 0.0, which avoids dividing by zero.
			if (registrations.Count == 0)
			{
				return 0.0;
			}

			// Multiplying by 1.0 forces floating-point division. For example, 3 valid out of 4
			// gives 0.75, where integer division would give 0.
			return (1.0 * registrations.CountValid) / registrations.Count;
		}

		/// <summary>
		/// Create a sub collection of the registratioins based on the current registration
		/// collection by applying the movement.  Returns a new collection.
		/// </summary>
		/// <param name="moveX">move in x-axis</param>
		/// <param name="moveY">move in y-axis</param>
		/// <returns>cloned registrations</returns>
		public TileRegistrationCollection CreateMoved(int moveX, int moveY)
		{
			// The new collection is private to this call until it is returned, so filling its
			// dictionary directly needs no lock on it.
			TileRegistrationCollection newCollection = new TileRegistrationCollection();
			lock (syncLock)
			{
				foreach (KeyValuePair<TileRegistration.TileRegistrationKey, TileRegistration> item in collection)
				{
					// Each entry is moved by its own CreateMoved. The copies are inserted
					// directly, without the duplicate-pair check that Add performs.
					TileRegistration movedRegistration = item.Value.CreateMoved(moveX, moveY);
					newCollection.collection.Add(movedRegistration.Key, movedRegistration);
				}
			}
			return newCollection;
		}

		/// <summary>
		/// Create a sub collection of the registratioins based on the current registration
		/// collection by extracting a subset of the collections based on the boundaries.
		/// Returns a new collection.
		/// </summary>
		/// <param name="minRow">minimum row to include</param>
		/// <param name="minColumn">minimum column to include</param>
		/// <param name="maxRow">maximum row to include</param>
		/// <param name="maxColumn">maximum column to include</param>
		/// <returns>cloned registrations</returns>
		public TileRegistrationCollection CreateSubCollection(int minRow, int minColumn, int maxRow, int maxColumn)
		{
			TileRegistrationCollection newCollection = new TileRegistrationCollection();
			lock (syncLock)
			{
				foreach (KeyValuePair<TileRegistration.TileRegistrationKey, TileRegistration> item in collection)
				{
					// Bounds are inclusive, and both tiles must lie inside them. With min (0,0)
					// and max (1,1), (1,1)->(1,2) is excluded because column 2 is greater than 1.
					if (item.Key.ReferenceTile.Row >= minRow && item.Key.ReferenceTile.Row <= maxRow &&
						item.Key.ReferenceTile.Column >= minColumn && item.Key.ReferenceTile.Column <= maxColumn &&
						item.Key.Tile.Row >= minRow && item.Key.Tile.Row <= maxRow &&
						item.Key.Tile.Column >= minColumn && item.Key.Tile.Column <= maxColumn)
					{
						// The copy constructor is used so the sub collection holds separate
						// registration objects rather than the entries from this collection.
						TileRegistration selectedRegistration = new TileRegistration(item.Value);
						newCollection.collection.Add(selectedRegistration.Key, selectedRegistration);
					}
				}
			}
			return newCollection;
		}

		/// <summary>
		/// Finds the stated registration.  Note that it returns the normalized (inverse)
		/// registration if the registration in the is the inverse of the referenceTile, tile.
		/// </summary>
		/// <param name="referenceTile">tile key to use as the reference</param>
		/// <param name="tile">tile key (second key)</param>
		/// <returns>registration</returns>
		private TileRegistration FindRegistration(TileKey referenceTile, TileKey tile)
		{
			// Callers must hold syncLock. The stored entry is inverted only when it reports that
			// it is the inverse of the pair requested here.
			TileRegistration registration = FindNominalRegistration(referenceTile, tile);
			if (registration != null && registration.IsInverseRegistrationOf(tile, referenceTile))
			{
				registration = registration.Inverse;
			}
			return registration;
		}

		/// <summary>
		/// Finds a key-value pair where the key can be expressed with
		/// referenceTile -> tile OR tile -> referenceTile.
		/// 
		/// If the key is reverse-of-expected, it is not normalized
		/// (no exposure of raw key).
		/// </summary>
		private TileRegistration FindNominalRegistration(TileKey referenceTile, TileKey tile)
		{
			TileRegistration value = null;

			// normal:
			TileRegistration.TileRegistrationKey key = new TileRegistration.TileRegistrationKey(referenceTile, tile);
			// The forward key is tried first. Because Add rejects a second orientation of the same
			// pair, at most one of the two lookups can succeed.
			if (collection.TryGetValue(key, out value))
			{
				return value;
			}

			// inverse:
			TileRegistration.TileRegistrationKey inverseKey = new TileRegistration.TileRegistrationKey(tile, referenceTile);
			if (collection.TryGetValue(inverseKey, out value))
			{
				return value;
			}

			// not found:
			return null;
		}

		public IEnumerator<TileRegistration> GetEnumerator()
		{
			// The enumeration follows the comparer's order and takes no lock.
			return collection.Values.GetEnumerator();
		}
        IEnumerator IEnumerable.GetEnumerator()
        {
            return collection.Values.GetEnumerator();
        }

		public IEnumerable<TileRegistration> GetHorizontalRegistrations()
		{
			// The query is deferred, so it runs over the dictionary's contents at the time it is
			// enumerated rather than when this method is called.
			return from registration in this where registration.IsHorizontal select registration;
		}

		public IEnumerable<TileRegistration> GetVerticalRegistrations()
		{
			return from registration in this where registration.IsVertical select registration;
		}

		public IEnumerable<TileRegistration> ValidRegistrations
		{
			get
			{
				return GetValidEnumerator();
			}
		}

		public IEnumerable<TileRegistration> InvalidRegistrations
		{
			get
			{
				return GetInvalidEnumerator();
			}
		}

        private IEnumerable<TileRegistration> GetValidEnumerator()
		{
			// Deferred as well, so ValidRegistrations reflects later additions and removals each
			// time it is enumerated.
			return collection.Values.Where(registration => registration.IsValid);
		}

        private IEnumerable<TileRegistration> GetInvalidEnumerator()
		{
			return collection.Values.Where(registration => !registration.IsValid);
		}

		/// <summary>
		/// This property is used for easy, read-only diagnostic debugging only!
		/// </summary>
		[Category("Diagnostics")]
		[TypeConverter(typeof(ArrayConverter))]
		public SortedDictionary<TileRegistration.TileRegistrationKey, TileRegistration> InternalCollection
		{
			// Returns the live dictionary itself, so anything done through it bypasses syncLock
			// and the duplicate-pair check in Add.
			get { return collection; }
		}

		[OnSerializing]
		internal void OnSerializing(StreamingContext context)
		{
			// Takes a snapshot of the dictionary values in comparer order, because only the array
			// field is a DataMember.
			registrationsForSerialization = ToArray();
		}

		[OnDeserialized]
		internal void OnDeserialized(StreamingContext context)
		{
			// InitCollection must run before FromArray, because after deserialization the
			// dictionary field is null.
			InitCollection();
			if (registrationsForSerialization != null)
			{
				FromArray(registrationsForSerialization);
			}
		}

		private TileRegistration[] ToArray()
		{
			// The array is sized from Count, so it matches the dictionary as long as nothing
			// changes it between sizing and filling.
			TileRegistration[] array = new TileRegistration[Count];
			int i = 0;
			foreach (TileRegistration registration in collection.Values)
			{
				array[i++] = registration;
			}
			return array;
		}

		/// <summary>
		/// Entries are added under their own keys, so two array items with the same key make
		/// Dictionary.Add throw ArgumentException.
		/// </summary>
		private void FromArray(IEnumerable<TileRegistration> registrations)
		{
			collection.Clear();
			foreach (TileRegistration registration in registrations)
			{
				collection.Add(registration.Key, registration);
			}
		}

        public static void SaveToXml(TileRegistrationCollection registrations, string fileName)
        {
            // The root element name and namespace must match the ones passed to the serializer in
            // LoadFromXml, or reading fails.
            DataContractSerializer serializer = new DataContractSerializer(
                typeof(TileRegistrationCollection), "TileRegistrations", "Rendario.Stitching");
            // open our file:
            using (FileStream fileStream = new FileStream(fileName, FileMode.CreateNew, FileAccess.ReadWrite))
            {
                // Output is indented with three spaces per level so the file can be read by eye.
                XmlWriterSettings settings = new XmlWriterSettings() { Indent = true, IndentChars = ("   ") };
                using (XmlWriter writer = XmlWriter.Create(fileStream, settings))
                {
                    // Writing the object triggers OnSerializing, which fills the array that is
                    // actually written out.
                    serializer.WriteObject(writer, registrations);
                }
                fileStream.Close();
            }
        }

        /// <summary>
        /// Loads a registration collection from an XML file.
        /// </summary>
        /// <param name="fileName">file to load</param>
        /// <returns>the loaded collection</returns>
        public static TileRegistrationCollection LoadFromXml(string fileName)
        {
            // Uses the same root name and namespace as SaveToXml, so only files written by
            // SaveToXml can be read here.
            DataContractSerializer serializer = new DataContractSerializer(
                typeof(TileRegistrationCollection), "TileRegistrations", "Rendario.Stitching");
            TileRegistrationCollection output = null;
            using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                XmlReaderSettings settings = new XmlReaderSettings() { IgnoreWhitespace = true };
                using (XmlReader reader = XmlReader.Create(fileStream, settings))
                {
                    // The cast with 'as' yields null instead of throwing if the root object is of
                    // another type. OnDeserialized has already rebuilt the dictionary by the time
                    // this returns.
                    output = serializer.ReadObject(reader) as TileRegistrationCollection;
                }
            }
            return output;
        }


		/// <summary>
		/// Creates a deep clone of the Tile Registration Collection.
		/// </summary>
		public TileRegistrationCollection Clone()
		{
			// Each copied registration goes through Add, so the clone is subject to the same
			// duplicate-pair check and is stored in nominal form. The copy constructor gives the
			// clone separate registration objects.
			TileRegistrationCollection copy = new TileRegistrationCollection();
			foreach (TileRegistration registration in this)
			{
				copy.Add(new TileRegistration(registration));
			}
			return copy;
		}
	}
}
