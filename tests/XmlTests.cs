/*
 * Saves a tile set and a registration collection to XML, loads them back and compares the loaded
 * values. Each test gets its own new folder under the temp path, created in the constructor and
 * deleted with its contents in Dispose.
 */
using System;
using System.Drawing;
using System.IO;
using Xunit;

namespace Rendario.Stitching.Types.Tests
{
    public class XmlTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public XmlTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SaveAndLoadATileSet()
        {
            // A 2x3 grid with one tile removed, a horizontal overlap and one calculated position,
            // so the round trip covers gaps, overlap and positioning details.
            TileSet tileSet = TileSet.CreateFilledTileSet(2, 3, new Size(640, 480), folder, TileSet.DefaultTileFileNameFormat);
            tileSet.OverlapX = 0.1;
            tileSet.Tiles.RemoveAt(1, 2);
            tileSet.GetTile(1, 1).PositioningDetails.SetToCalculated(600.5f, 450);
            string fileName = Path.Combine(folder, "tileset.xml");

            TileSet.SaveToXml(tileSet, fileName);
            TileSet loaded = TileSet.LoadFromXml(fileName);

            Assert.Equal(2, loaded.Rows);
            Assert.Equal(3, loaded.Columns);
            Assert.Equal(0.1, loaded.OverlapX);
            Assert.Equal(folder, loaded.TileImageFolder);
            Assert.Equal(5, loaded.Count);
            Assert.False(loaded.HasTile(1, 2));
            Tile tile = loaded.GetTile(1, 1);
            // Loaded tiles are linked back to the loaded set as their parent.
            Assert.Same(loaded, tile.ParentTileSet);
            Assert.Equal(new Size(640, 480), tile.ImageSize);
            Assert.Equal(Path.Combine(folder, "Tile_002_002.tif"), tile.ImageFileFullPath);
            Assert.Equal(TilePositioningMethod.Calculated, tile.PositioningDetails.PositioningMethod);
            Assert.Equal(new PointF(600.5f, 450), tile.Position);
            // Saving again to a file that now exists throws instead of overwriting it.
            Assert.Throws<IOException>(() => TileSet.SaveToXml(tileSet, fileName));
        }

        [Fact]
        public void SaveAndLoadARegistrationCollection()
        {
            var registrations = new TileRegistrationCollection();
            registrations.Add(new TileRegistration(new TileKey(0, 0), new TileKey(0, 1), new PointF(90, 2), 0.75, true));
            registrations.Add(new TileRegistration(new TileKey(1, 0), new TileKey(0, 0), new PointF(-1, -80), 0.25, false));
            string fileName = Path.Combine(folder, "registrations.xml");

            TileRegistrationCollection.SaveToXml(registrations, fileName);
            TileRegistrationCollection loaded = TileRegistrationCollection.LoadFromXml(fileName);

            Assert.Equal(2, loaded.Count);
            // Asking for a pair in the reverse of its stored direction returns the inverse: the
            // offset (90,2) is negated to (-90,-2) and the score is unchanged.
            TileRegistration inverse = loaded.GetRegistration(new TileKey(0, 1), new TileKey(0, 0));
            Assert.Equal(new PointF(-90, -2), inverse.RelativePosition);
            Assert.Equal(0.75, inverse.Score);
            // Asked in its stored direction, the registration comes back as saved, including its
            // invalid flag.
            TileRegistration vertical = loaded.GetRegistration(new TileKey(1, 0), new TileKey(0, 0));
            Assert.Equal(new PointF(-1, -80), vertical.RelativePosition);
            Assert.False(vertical.IsValid);
        }
    }
}
