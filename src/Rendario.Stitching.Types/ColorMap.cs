/*
 * Describes one color-map entry as a data contract: a WPF color, a solid flag and a 16-bit user
 * intensity range, so each bound lies between 0 and 65535.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace Rendario.Stitching.Types
{
    /// <summary>
    /// Defines a Color
    /// </summary>
    [DataContract]
    public class ColorMap
    {
        /// <summary>
        /// Fully qualified because System.Drawing, also imported, declares its own Color type.
        /// </summary>
        [DataMember]
        public System.Windows.Media.Color Color { get; set; }

        [DataMember]
        public bool IsSolid { get; set; }

        [DataMember]
        public UInt16 UserMinPixelIntensity { get; set; }

        [DataMember]
        public UInt16 UserMaxPixelIntensity { get; set; }
    }
}
