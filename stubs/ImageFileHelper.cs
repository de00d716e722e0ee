// Stand-in for Maps.Common.Utils.ImageFileHelper (Maps common library, not available here):
// decodes an image file (TIFF, PNG, BMP) with System.Drawing into a RawImage of 32 bits a pixel.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Rendario.Imaging;

namespace Maps.Common.Utils
{
    public static class ImageFileHelper
    {
        public static RawImage LoadRawImage(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            using (Bitmap bitmap = new Bitmap(stream))
            {
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                    ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                try
                {
                    byte[] pixels = new byte[data.Stride * data.Height];
                    Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
                    return new RawImage(bitmap.Width, bitmap.Height, pixels);
                }
                finally
                {
                    bitmap.UnlockBits(data);
                }
            }
        }
    }
}
