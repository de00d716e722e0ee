/*
 * Whether a tile registration came from an algorithm or was manual.
 */
namespace Rendario.Stitching.Types
{
    public enum TileRegistrationMethod
    {
        Algorithm, 
        Manual
    }
}
