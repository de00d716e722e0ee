/*
 * Names a tile's eight neighbor directions in the grid, plus Unknown.
 */
namespace Rendario.Stitching.Types
{
    public enum AdjacentPosition
    {
        Top, 
        Bottom,
        Left,
        Right,
        TopRight,
        TopLeft,
        BottomRight,
        BottomLeft,
        Unknown
    }
}
