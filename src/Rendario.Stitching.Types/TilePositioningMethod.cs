/*
 * States of a tile's positioning: Unaligned, Calculated, Manual or Unknown.
 */
namespace Rendario.Stitching.Types
{
    public enum TilePositioningMethod
    {
        Unaligned,
        Calculated,
        Manual,
        Unknown
    }
}
