/*
 * Stitching profiles serialized by data contract as their numeric values in string form, each with
 * a key-style Description.
 */
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Rendario.Stitching.Types
{
    [DataContract()]
    public enum StitchingProfile
    {
        [EnumMember(Value = "-1"), Description("Enum_StitchingProfile_NoStitching")] NoStitching = -1,
        [EnumMember(Value = "0"), Description("Enum_StitchingProfile_Default")] Default = 0,
        [EnumMember(Value = "1"), Description("Enum_StitchingProfile_NaturalStructures")] NaturalStructures = 1,
        /// <summary>
        /// RepetitiveStructures has no explicit value, so it follows NaturalStructures as 2, which
        /// matches its EnumMember value.
        /// </summary>
        [EnumMember(Value = "2"), Description("Enum_StitchingProfile_RepetitiveStructures")] RepetitiveStructures
    }
}
