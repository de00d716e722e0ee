// Stand-in for Maps.Common.LargeImage.ILargeImage (Maps common library, not available here):
// a blender's canvas, a renderer that is not rebuilt here.
namespace Maps.Common.LargeImage
{
    public interface ILargeImage
    {
    }
}
