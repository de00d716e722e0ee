/*
 * Checks for three arguments naming an existing folder and positive row and column counts,
 * attaches the loggers and opens a session, then builds a filled rows-by-columns tile set for that
 * folder. Tiles are visited in serpentine row order, and each one has either its image size or its
 * exception logged. The set is then saved as XML in the same folder, replacing any earlier file,
 * and the session and the stitching report are closed.
 */
using System;
using System.Drawing;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Rendario.Stitching.Types;
using Rendario.Stitching.Types.Logging;

namespace Example
{
    /// <summary>
    /// Does a stitching program's part on a folder of tiles: logs each tile's image size in serpentine order,
    /// and saves the tile set beside the tiles.
    /// </summary>
    public static class Program
    {
        private const string TileSetFileName = "TileSet.xml";

        public static int Main(string[] args)
        {
            int rows = 0, columns = 0;
            // Any failing check prints the usage and returns 1; for example, "tiles 3 0" parses
            // both counts but fails columns < 1.
            if (args.Length != 3 || !Directory.Exists(args[0]) || !int.TryParse(args[1], out rows)
                || !int.TryParse(args[2], out columns) || rows < 1 || columns < 1)
            {
                Console.Error.WriteLine("usage: Example.exe <tile folder> <rows> <columns>");
                return 1;
            }
            string folder = Path.GetFullPath(args[0]);

            // What the application's logging configuration would register.
            Logger.TraceListeners.Add(new StitchingTraceListener());
            StitchLogging.Attach(new AppCommonStitchLogger { Enabled = true });
            StitchLogging.Attach(new TextStreamStitchLogger(Console.Out));
            StitchLogging.ReportStitchingtStart(folder, String.Empty);
            StitchLogging.StartSession(new SessionLogEntry(folder, "Main", "Example on " + folder));

            TileSet tileSet = TileSet.CreateFilledTileSet(rows, columns, Size.Empty, folder, TileSet.DefaultTileFileNameFormat);
            TileImageFactory imageFactory = new TileImageFactory();
            foreach (Tile tile in tileSet.Tiles.GetSerpentineRowIterator())
            {
                try
                {
                    // A failure is logged with the tile's full image path and the loop goes on, so
                    // one bad tile still leaves the others sized and the set saved.
                    tile.SetImageSize(imageFactory.GetImageSize(tile));
                    StitchLogging.LogInfo(tile, "GetImageSize", String.Format("{0}: {1}x{2}", tile.ImageFileName, tile.ImageSize.Width, tile.ImageSize.Height));
                }
                catch (Exception ex)
                {
                    StitchLogging.LogException(tile, "GetImageSize", ex, tile.ImageFileFullPath);
                }
            }

            string tileSetFile = Path.Combine(folder, TileSetFileName);
            File.Delete(tileSetFile);
            TileSet.SaveToXml(tileSet, tileSetFile);
            StitchLogging.LogInfo(tileSet, "SaveToXml", tileSetFile);

            StitchLogging.StopSession(false);
            StitchLogging.ReportStitchingStop();
            return 0;
        }
    }
}
