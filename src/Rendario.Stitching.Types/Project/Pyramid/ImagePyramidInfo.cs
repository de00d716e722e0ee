/*
 * Declares data-contract types that carry image pyramid settings. ImagePyramidParameters holds the
 * shared values: Length sizes, view rectangle, scaling, locations and pixel format. It is
 * referenced by the options for drawing one image and by the options for resizing by extents.
 * Derived paths are computed from the serialized parts and are not serialized themselves.
 */
using System;

using Rendario.Types;
using Rendario.Applications.SAL;
using System.Drawing;

using System.Runtime.Serialization;

namespace Rendario.Stitching.Types
{
    [DataContractAttribute]
    public class ImagePyramidDrawImageOptions
    {
        [DataMemberAttribute]
        public ImagePyramidParameters ImagePyramidParameters { get; set; }

        [DataMemberAttribute]
        public string ImageFile { get; set; }

        [DataMemberAttribute]
        public string BaseImagePath { get; set; }

        /// <summary>
        /// Falls back to ImageFile alone when BaseImagePath is null. For example, "imgs" and
        /// "a.tif" give "imgs\a.tif" on Windows. A rooted ImageFile is returned unchanged by
        /// Path.Combine.
        /// </summary>
        public string FullImagePath
        {
            get
            {
                if (BaseImagePath != null)
                {
                    return System.IO.Path.Combine(BaseImagePath, ImageFile);
                }

                return ImageFile;
            }
        }

        /// <summary>
        /// A public field rather than a property; Order = 2 puts it after the members that have no
        /// explicit Order in the serialized form.
        /// </summary>
        [DataMemberAttribute(Order = 2)]
        public System.Drawing.Rectangle SubRect;

        [DataMemberAttribute]
        public Rectangle DestRect { get; set; }

        [DataMemberAttribute]
        public bool DeleteImageAfter { get; set; }
    }

    [DataContractAttribute]
    public class ImagePyramidParameters
    {
        [DataMemberAttribute]
        public Guid Guid { get; set; }

        [DataMemberAttribute]
        public Rendario.Applications.SAL.ScanResolution ScanResolution { get; set; }

        [DataMemberAttribute]
        public Length TileHfw { get; set; }

        [DataMemberAttribute]
        public Length TileVfw { get; set; }

        [DataMemberAttribute]
        public Length TotalHfw { get; set; }

        [DataMemberAttribute]
        public Length TotalVfw { get; set; }

        [DataMemberAttribute]
        public Rectangle TileLayerViewRect { get; set; }

        /// <summary>
        /// Matrix is not serialized directly; the private ScalingElements member below carries its
        /// six elements through the contract.
        /// </summary>
        public System.Drawing.Drawing2D.Matrix Scaling { get; set; }

        [DataMemberAttribute]
        private float[] ScalingElements
        {
            get { return Scaling == null ? null : Scaling.Elements; }
            // Deserializing builds a new Matrix from the elements in Elements order (m11, m12,
            // m21, m22, dx, dy); an array shorter than six throws.
            set { Scaling = value == null ? null : new System.Drawing.Drawing2D.Matrix(value[0], value[1], value[2], value[3], value[4], value[5]); }
        }

        [DataMemberAttribute]
        public string ProjectLocation { get; set; }

        [DataMemberAttribute]
        public string PyramidRelativeLocation { get; set; }

        public string PyramidLocation
        {
            // Not serialized. Path.Combine throws if either part is null, and a rooted
            // PyramidRelativeLocation replaces ProjectLocation entirely.
            get { return System.IO.Path.Combine(ProjectLocation, PyramidRelativeLocation); }
        }

        [DataMemberAttribute]
        public System.Drawing.Imaging.PixelFormat PixelFormat { get; set; }

        [DataMemberAttribute]
        public bool ChangeZeroColor { get; set; }
    }

    [DataContractAttribute]
    public class ImagePyramidResizeOptions
    {
        [DataMemberAttribute]
        public ImagePyramidParameters ImagePyramidParameters { get; set; }

        [DataMemberAttribute]
        public int LeftExtent { get; set; }

        [DataMemberAttribute]
        public int TopExtent { get; set; }

        [DataMemberAttribute]
        public int RightExtent { get; set; }

        [DataMemberAttribute]
        public int BottomExtent { get; set; }

        [DataMemberAttribute]
        public SizeLength PhysicalSize { get; set; }

        [DataMemberAttribute]
        public SizeLength PixelSize { get; set; }
    }
}
