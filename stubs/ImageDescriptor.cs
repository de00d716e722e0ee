// Stand-in for Rendario.Imaging.ImageDescriptor (Rendario's imaging library, not available here):
// the size of a RawImage.
namespace Rendario.Imaging
{
    public class ImageDescriptor
    {
        public ImageDescriptor(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }
    }
}
