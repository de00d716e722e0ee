// Stand-in for Maps.Common.LargeImage.ILargeImageFactory (Maps common library, not available here):
// makes a blender's canvas, a renderer that is not rebuilt here.
namespace Maps.Common.LargeImage
{
    public interface ILargeImageFactory
    {
    }
}
