// Stand-in for Maps.Common.Various.ImageEventHandler<TImage, TTag> (Maps common library, not available here).
namespace Maps.Common.Various
{
    public delegate void ImageEventHandler<TImage, TTag>(object sender, ImageEventArgs<TImage, TTag> e);
}
