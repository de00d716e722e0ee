/*
 * One grid cell's image: its row and column, its image file and size, its owning tile set and its
 * positioning details. The key, image id and full path are worked out on every read. Moving a
 * tile, or changing the parent's folder, therefore changes them at once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;

namespace Rendario.Stitching.Types
{
	[DataContract]
	public class Tile
	{
		/// <summary>
		/// Built fresh from Row and Column, so a TileCollection that stores tiles under this key
		/// must re-key any tile it moves.
		/// </summary>
		public TileKey TileKey
		{
			get { return new TileKey(Row, Column); }
		}

		[Category("Info")]
		public string ImageId
		{
			get { return this.ImageFileFullPath; }
		}

		private string imageFileName;

		[Category("Tile Image")]
		[DataMember]
		public string ImageFileName
		{
			get { return imageFileName; }
			set
			{
				if (value == null)
					throw new ArgumentException("ImageFileName cannot be null.");
				imageFileName = value;
			}
		}

		/// <summary>
		/// Joins the parent set's image folder with the file name when both the parent and its
		/// folder exist, and otherwise returns the bare file name. It also serves as ImageId, the
		/// default cache key.
		/// </summary>
		public string ImageFileFullPath
		{
			get { return (ParentTileSet != null && ParentTileSet.TileImageFolder != null)
					? Path.Combine(ParentTileSet.TileImageFolder, ImageFileName)
					: ImageFileName; }
		}


		[DataMember]
		public TileSet ParentTileSet { get; private set; }

		[Category("Tile Image")]
		[DataMember]
		public Size ImageSize { get; set; }

		[Category("Position")]
		[DataMember]
		public int Row { get; private set; }

		[Category("Position")]
		[DataMember]
		public int Column { get; private set; }

		[Category("Position")]
		public PointF Position
		{
			get { return PositioningDetails.AlignedPosition; }
		}

		public bool HasPosition
		{
			get { return PositioningDetails.PositioningMethod != TilePositioningMethod.Unknown; }
		}

		[Category("Position")]
		[DataMember]
		public TilePositioningInfo PositioningDetails { get; private set; }

		public Tile(int row, int column, Size imageSize,
			string imageFileName, TileSet parentTileSet)
		{
			Row = row;
			Column = column;
			ImageSize = imageSize;
			ImageFileName = imageFileName;
			PositioningDetails = new TilePositioningInfo();
			ParentTileSet = parentTileSet;
		}

		public Tile(Tile copyFrom)
			: this(copyFrom, copyFrom.ParentTileSet)
		{}

		public Tile(Tile copyFrom, TileSet newParent)
		{
			Row = copyFrom.Row;
			Column = copyFrom.Column;
			ImageSize = copyFrom.ImageSize;
			ImageFileName = copyFrom.ImageFileName;
			// The copy gets its own TilePositioningInfo built from the source's. ParentTileSet is
			// shared, or replaced with newParent.
			PositioningDetails = new TilePositioningInfo(copyFrom.PositioningDetails);
			ParentTileSet = newParent;
		}

		public void SetImageSize(Size imageSize)
		{
			ImageSize = imageSize;
		}
		
		/// <summary>
		/// X moves the column and Y moves the row. MoveTo, by contrast, takes the row first.
		/// </summary>
		public void Move(int moveX, int moveY)
		{
			Column += moveX;
			Row += moveY;
		}

		public void MoveTo(int newRow, int newColumn)
		{
			Column = newColumn;
			Row = newRow;
		}

		public override string ToString()
		{
			return string.Format("Tile (row={0}, column={1})", Row, Column);
		}

		public void ResetPosition()
		{
			PositioningDetails.ResetToInitial();
		}
	}
}
