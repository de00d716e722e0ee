using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Rendario.Stitching.Types
{
	/// <summary>
	/// StitchingMetadata
	/// </summary>
	[DataContract(IsReference = true)]
	public class StitchingMetadata
	{
		[DataMember]
		public Dictionary<string, string> InitialMetadata { get; private set; }

		/// <summary>
		/// A null argument leaves InitialMetadata null rather than empty.
		/// </summary>
		public StitchingMetadata(IEnumerable<KeyValuePair<string, string>> initMetadata)
		{	// Về bản chất triển khai của hàm tạp 'ToDictionary', thì nếu nó có trùng khóa, sẽ xảy ra ngoại lệ
			if (initMetadata != null)
				InitialMetadata = initMetadata.ToDictionary(x => x.Key, x => x.Value);
		}

		/// <summary>
		/// The lifted comparison yields false both when InitialMetadata is null and when it is
		/// empty.
		/// </summary>
		public bool CanPersist() => InitialMetadata?.Count > 0;		
	}
}
