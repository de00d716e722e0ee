/*
 * Lists three stitched file formats: HDView, Tiff and Raw.
 */
namespace Rendario.Stitching.Types
{
    public enum StitchedFileFormat
    {
        HDView, 
        Tiff,
        Raw
    }
}
