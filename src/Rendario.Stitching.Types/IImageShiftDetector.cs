/*
 * Measures an image's shift from a reference image as a PointF with a confidence score, optionally
 * at sub-pixel accuracy.
 */
using System.Drawing;
using Rendario.Imaging;

namespace Rendario.Stitching.Types
{
    public interface IImageShiftDetector
    {
        bool EnableSubPixelAccuracy { get; set; }
        RawImage ReferenceImage { get; set; }
        PointF GetImageShift(RawImage image, out double confidenceScore);
        void Reset();
    }
}
