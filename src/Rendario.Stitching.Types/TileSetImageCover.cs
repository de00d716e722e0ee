using System.Collections;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Rendario.Stitching.Types
{
	// Link between a tilekey (row/column) and the corresponding tile filename.
	[DataContract]
	public class TileImageCover
	{
		/// <summary>
		/// The fields carry the DataMember attributes because the public properties are read-only.
		/// </summary>
		[DataMember]
		private TileKey tileKey;

		[DataMember]
		private string filename;

		public TileImageCover(TileKey key, string filename)
		{
			tileKey = key;
			this.filename = filename;
		}

		public TileKey TileKey { get { return tileKey; } }

		public string Filename { get { return filename; } }
	}

	/// <summary>
	/// Collection that facilitates retrieval of tilefilenames with only times the (row,column) keys.
	/// note: this class doesn't enforce the presence of each filename
	/// </summary>
	[DataContract]
	public class TileSetImageCover : IEnumerable<TileImageCover>
	{
		[DataMember]
		private readonly Dictionary<TileKey, TileImageCover> tileFilenames = new Dictionary<TileKey, TileImageCover>();

		public void Clear()
		{
			tileFilenames.Clear();
		}

		public void Set(TileKey tileKey, string filename)
		{
			// Setting an existing key replaces its entry, so each key appears at most once.
			tileFilenames[tileKey] = new TileImageCover(tileKey, filename);
		}

		public string Get(TileKey tileKey)
		{
			// An unknown key yields null instead of throwing.
			if (tileFilenames.ContainsKey(tileKey))
			{
				return tileFilenames[tileKey].Filename;
			}
			return null;
		}

		 public IEnumerator<TileImageCover> GetEnumerator()
		{
			// Enumeration follows the dictionary order, not row or column order.
			return tileFilenames.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return tileFilenames.Values.GetEnumerator();
		}
	}
}
