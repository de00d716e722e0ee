using System.Drawing;
using Xunit;

namespace Rendario.Stitching.Types.Tests
{
    public class TileSetTests
    {
        [Fact]
        public void CreateFilledTileSetNamesEachTileByRowAndColumn()
        {
            TileSet tileSet = TileSet.CreateFilledTileSet(2, 3, new Size(10, 20));

            Assert.Equal(6, tileSet.Count);
            Assert.Equal("Tile_002_003.tif", tileSet.GetTile(1, 2).ImageFileName);
        }
    }
}
