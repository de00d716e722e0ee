// Stand-in for Rendario.Imaging.RawImage (Rendario's imaging library, not available here):
// a decoded image, its size and its pixel bytes.
using System;

namespace Rendario.Imaging
{
    public class RawImage : IDisposable
    {
        public RawImage(int width, int height, byte[] pixels)
        {
            Descriptor = new ImageDescriptor(width, height);
            Pixels = pixels;
        }

        public ImageDescriptor Descriptor { get; private set; }

        public byte[] Pixels { get; private set; }

        public void Dispose()
        {
            Pixels = null;
        }
    }
}
