/*
 * Checks TileImageFactory, which loads a tile's image from its file, hands it out through a
 * Reference and keeps it in a RawImageCache under the tile's ImageId. Each test writes real TIFF
 * or PNG files with System.Drawing into its own temporary folder and registers them as tiles in a
 * one-row, two-column tile set.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Rendario.Common.Cache;
using Rendario.Imaging;
using Xunit;

namespace Rendario.Stitching.Types.Tests
{
    public class TileImageFactoryTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly TileSet tileSet;

        public TileImageFactoryTests()
        {
            Directory.CreateDirectory(folder);
            tileSet = TileSet.CreateEmptyTileSet(1, 2, Size.Empty, folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private Tile AddTileWithImage(int column, string fileName, int width, int height, ImageFormat format)
        {
            WriteImage(fileName, width, height, format);
            // Registers the tile in row 0 with both the file name and its full path in the test
            // folder.
            return tileSet.AddOrUpdateTile(0, column, Size.Empty, fileName, Path.Combine(folder, fileName));
        }

        private void WriteImage(string fileName, int width, int height, ImageFormat format)
        {
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                bitmap.Save(Path.Combine(folder, fileName), format);
            }
        }

        [Fact]
        public void GetATilesImageAndSizeFromItsFile()
        {
            Tile tiff = AddTileWithImage(0, "Tile_001_001.tif", 30, 20, ImageFormat.Tiff);
            Tile png = AddTileWithImage(1, "Tile_001_002.png", 12, 40, ImageFormat.Png);
            ITileImageFactory factory = new TileImageFactory();

            Assert.Equal(new Size(30, 20), factory.GetImageSize(tiff));
            Assert.Equal(new Size(12, 40), factory.GetImageSize(png));
            using (Reference<RawImage> image = factory.GetImage(png))
            {
                Assert.Equal(12, image.Resource.Descriptor.Width);
                // Pixels are decoded at 32 bits each with a stride of width times 4, so 12 × 40 ×
                // 4 = 1920 bytes.
                Assert.Equal(12 * 40 * 4, image.Resource.Pixels.Length);
            }
        }

        [Fact]
        public void ASecondRequestComesFromTheCacheUntilItIsCleared()
        {
            Tile tile = AddTileWithImage(0, "Tile_001_001.tif", 30, 20, ImageFormat.Tiff);
            TileImageFactory factory = new TileImageFactory();
            Assert.Equal(new Size(30, 20), factory.GetImageSize(tile));

            // The file now holds a 50 × 60 image, but the width of 30 below shows the tile is
            // served from the cache.
            WriteImage("Tile_001_001.tif", 50, 60, ImageFormat.Tiff);
            using (Reference<RawImage> image = factory.GetImage(tile))
            {
                Assert.Equal(30, image.Resource.Descriptor.Width);
                Assert.NotNull(image.Resource.Pixels);
            }
            // The cache hands out references that do not own the image, so disposing the one above
            // left the cached pixels in place.
            Assert.NotNull(factory.Cache.Get(tile.ImageId).Resource.Pixels);

            factory.ClearCache();
            Assert.Equal(new Size(50, 60), factory.GetImageSize(tile));
        }

        [Fact]
        public void APreprocessedImageReplacesTheLoadedOneInTheCache()
        {
            Tile tile = AddTileWithImage(0, "Tile_001_001.tif", 30, 20, ImageFormat.Tiff);
            TileImageFactory factory = new TileImageFactory();
            RawImage loaded = null;
            RawImage replacement = new RawImage(15, 10, new byte[15 * 10 * 4]);
            factory.PreprocessImage += (sender, e) =>
            {
                Assert.Same(tile, e.Tag);
                loaded = e.Image;
                e.Image = replacement;
            };

            Assert.Equal(new Size(15, 10), factory.GetImageSize(tile));
            Assert.Equal(30, loaded.Descriptor.Width);
            // Null pixels show the loaded image was disposed once the handler replaced it; the
            // size and the cached image are the replacement's.
            Assert.Null(loaded.Pixels);
            Assert.Same(replacement, factory.Cache.Get(tile.ImageId).Resource);
        }

        [Fact]
        public void AnImageLargerThanTheCacheIsHandedOutButNotKept()
        {
            Tile tile = AddTileWithImage(0, "Tile_001_001.tif", 30, 20, ImageFormat.Tiff);
            // Starts at 30 × 20 × 4 = 2400 bytes, then shrinks to 100, below the image's 2400
            // bytes, so RawImageCache.Add keeps nothing.
            TileImageFactory factory = new TileImageFactory(30 * 20 * 4);
            factory.CacheSize = 100;

            Reference<RawImage> image = factory.GetImage(tile);

            Assert.Equal(100, factory.CacheSize);
            Assert.Equal(30 * 20 * 4, image.Resource.Pixels.Length);
            Assert.Null(factory.Cache.Get(tile.ImageId));
            RawImage resource = image.Resource;
            // The reference owns the uncached image, so disposing it nulls the pixels.
            image.Dispose();
            Assert.Null(resource.Pixels);
        }

        [Fact]
        public void AMissingFileThrowsAndNothingIsCached()
        {
            // No image file is written for this tile, so loading fails with FileNotFoundException
            // and the failed load leaves no cache entry.
            Tile tile = tileSet.AddNewTile(0, 0);
            TileImageFactory factory = new TileImageFactory();

            Assert.Throws<FileNotFoundException>(() => factory.GetImage(tile));
            Assert.Null(factory.Cache.Get(tile.ImageId));
        }
    }
}
