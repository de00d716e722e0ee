/*
 * Shared contract of tile set workers: the tile set, registrations and image provider they use,
 * flags for sparse-set and mixed-size support, running state, abort, reset, and start, end and
 * progress events.
 */
using System;
using System.ComponentModel;

namespace Rendario.Stitching.Types
{
    public interface ITileSetWorker
    {
        string DisplayName { get; }   
        TileSet TileSet { get; set; }
        TileRegistrationCollection TileRegistrations { get; set; }
        ITileImageFactory TileImageProvider { get; set; }
        bool SupportsSparseSets { get; }
        bool SupportsNonUniformTileSizes { get; }
        bool IsRunning { get; }
        
        void Abort();
        void Reset();
       
        event EventHandler ProcessingStarted;
        event EventHandler ProcessingEnded;
        event ProgressChangedEventHandler ProgressChanged;
        
    }
}
