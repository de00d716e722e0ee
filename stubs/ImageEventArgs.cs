// Stand-in for Maps.Common.Various.ImageEventArgs<TImage, TTag> (Maps common library, not available here):
// an image handed to a subscriber, which may replace it, with the tag it belongs to.
using System;

namespace Maps.Common.Various
{
    public class ImageEventArgs<TImage, TTag> : EventArgs
    {
        public ImageEventArgs(TImage image, TTag tag)
        {
            Image = image;
            Tag = tag;
        }

        public TImage Image { get; set; }

        public TTag Tag { get; private set; }
    }
}
