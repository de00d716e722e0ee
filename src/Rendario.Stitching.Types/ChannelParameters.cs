/*
 * Holds one display channel's settings as a data contract: its identity, display order, visibility
 * and blending flags, tint color, pixel intensity bounds, opacity, gamma, and attached color maps
 * and string metadata. The constructor supplies defaults for most members, while the serializer
 * decides which members are written and in what order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace Rendario.Stitching.Types
{
    [DataContract]
    public class ChannelParameters
    {
        /// <summary>
        /// Defaults give an invisible, non-inverted white channel. Its pixel range is 0 to 1, and
        /// opacity and gamma are 1. The lists start empty, not null. CameraPixelMax, CameraScale
        /// and ZeroIsTransparent are not set here, so they keep 0 and false.
        /// </summary>
        public ChannelParameters()
        {
            this.Guid = Guid.Empty;
            this.Name = String.Empty;
            this.DisplayOrder = 0;
            this.IsAdditive = false;
            this.IsVisible = false;
            this.IsInverted = false;
            this.Color = Colors.White;
            this.PixelMin = 0.0;
            this.PixelMax = 1.0;
            this.ComputedPixelMin = 0.0;
            this.ComputedPixelMax = 1.0;
            this.Opacity = 1.0;
            this.Gamma = 1.0;
            ColorMaps = new List<ColorMap>();
            Metadata = new Dictionary<string, string>();
        }

        [DataMember]
        public Guid Guid { get; set; }

        [DataMember]
        public String Name { get; set; }

        /// <summary>
        /// DataContractSerializer writes members with no Order first, in alphabetical order. It
        /// then writes Order 2 (IsInverted, ZeroIsTransparent), then DisplayOrder, then Metadata
        /// with Order 4.
        /// </summary>
        [DataMember(Order = 3)]
        public int DisplayOrder { get; set; }

        [DataMember]
        public bool IsAdditive { get; set; }

        [DataMember]
        public bool IsVisible { get; set; }

        [DataMember(Order = 2)]
        public bool IsInverted { get; set; }

        [DataMember]
        public Color Color { get; set; }

        [DataMember]
        public double PixelMin { get; set; }

        [DataMember]
        public double PixelMax { get; set; }

        [DataMember]
        public double ComputedPixelMin { get; set; }

        [DataMember]
        public double ComputedPixelMax { get; set; }

        [DataMember]
        public double CameraPixelMax { get; set; }

        [DataMember]
        public double CameraScale { get; set; }

        [DataMember]
        public double Opacity { get; set; }

        [DataMember]
        public double Gamma { get; set; }

        [DataMember(Order = 2)]
        public Boolean ZeroIsTransparent { get; set; }

        [DataMember]
        public List<ColorMap> ColorMaps { get; set; }

        [DataMember(Order = 4)]
        public Dictionary<String, String> Metadata { get; set; }
    }
}
