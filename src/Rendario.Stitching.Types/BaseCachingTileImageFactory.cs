/*
 * Base for image sources that load a tile's raw image only on a cache miss, keyed by a per-tile
 * hash. On a miss, the subclass loader runs first, then each PreprocessImage subscriber in turn,
 * and then the result is stored. The cache therefore holds preprocessed images, not raw loads.
 * Subscribing and the preprocessing pass share one lock.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Maps.Common.LargeImage;
using Maps.Common.Various;
using Rendario.Common.Cache;
using Rendario.Imaging;

namespace Rendario.Stitching.Types
{
	public abstract class BaseCachingTileImageFactory : ICachingTileImageFactory
	{
		private readonly List<ImageEventHandler<RawImage, Tile>> preprocessEventClients = new List<ImageEventHandler<RawImage, Tile>>();
		private object lockObj = new object();

		protected BaseCachingTileImageFactory()
		{
			Cache = new RawImageCache();
		}

		protected BaseCachingTileImageFactory(long cacheSizeInBytes)
		{
			Cache = new RawImageCache(cacheSizeInBytes);
		}

		/// <summary>
		/// Serves as the cache key; by default it is the tile's full image path. Tiles that return
		/// equal strings share one cached image.
		/// </summary>
		protected virtual string CreateHash(Tile tile)
		{
			return tile.ImageId;
		}

		protected abstract RawImage GetImageWhenNotInCache(Tile tile);

		public Reference<RawImage> GetImage(Tile tile)
		{
			string hash = CreateHash(tile);
			Reference<RawImage> imageRef = Cache.Get(hash);
			if (imageRef == null)
			{
				RawImage image = GetImageWhenNotInCache(tile);
				RawImage processedImage = OnPreprocess(image, tile);
				Cache.Add(hash, processedImage);
				// Reads back through the cache so the caller gets the cache's own reference. If
				// the cache returns nothing right after the add, a standalone reference wrapping
				// the image is returned instead.
				imageRef = Cache.Get(hash)
					?? Reference<RawImage>.CreateSingleReference(processedImage, hash);
			}
			return imageRef;
		}

		public Size GetImageSize(Tile tile)
		{
			using (Reference<RawImage> image = GetImage(tile))
			{
				return new Size(image.Resource.Descriptor.Width, image.Resource.Descriptor.Height);
			}
		}

		public long CacheSize
		{
			get { return Cache.MaximumCacheSize; }
			set { Cache.MaximumCacheSize = value; }
		}

		public void ClearCache()
		{
			Cache.Clear();
		}

		public RawImageCache Cache { get; private set; }

		public event ImageEventHandler<RawImage, Tile> PreprocessImage
		{
			add
			{
				lock (lockObj)
				{
					preprocessEventClients.Add(value);
				}
			}
			remove
			{
				lock (lockObj)
				{
					preprocessEventClients.Remove(value);
				}
			}
		}

		private RawImage OnPreprocess(RawImage image, Tile tile)
		{
			RawImage processedImage = image;
			// The lock is held for the whole pass, so subscribe and unsubscribe calls from other
			// threads wait until every handler has run.
			lock (lockObj)
			{
				foreach (ImageEventHandler<RawImage, Tile> subscriber
					in preprocessEventClients)
				{
					ImageEventArgs<RawImage, Tile> args =
						new ImageEventArgs<RawImage, Tile>(processedImage, tile);
					subscriber(this, args);
					// When a subscriber swaps in a new image, the previous one is disposed here
					// and the next subscriber gets the new one. Handlers must not keep an image
					// after they have replaced it.
					if (!System.Object.ReferenceEquals(args.Image, processedImage))
					{
						processedImage.Dispose();
						processedImage = args.Image;
					}
				}
			}
			return processedImage;
		}
	}
}
