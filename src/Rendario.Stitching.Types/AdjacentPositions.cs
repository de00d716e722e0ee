/*
 * Shared, ordered sets of neighbor positions for looping by category, plus converters between
 * typed arrays and object arrays. Unknown is in none of the sets.
 */
using System.Linq;

namespace Rendario.Stitching.Types
{
	public static class AdjacentPositions
	{
		/// <summary>
		/// Readonly fixes only the field. Every caller shares the same array, so writing into an
		/// element changes it for all callers.
		/// </summary>
		public static readonly AdjacentPosition[] HorizontalPositions = { AdjacentPosition.Left, AdjacentPosition.Right };
		public static readonly AdjacentPosition[] VerticalPositions = { AdjacentPosition.Top, AdjacentPosition.Bottom };

		public static readonly AdjacentPosition[] DiagonalPositions =
		{
			AdjacentPosition.TopLeft,
			AdjacentPosition.TopRight,
			AdjacentPosition.BottomRight,
			AdjacentPosition.BottomLeft
		};

		public static readonly AdjacentPosition[] OrthogonalPositions =
		{
			AdjacentPosition.Top,
			AdjacentPosition.Right,
			AdjacentPosition.Bottom,
			AdjacentPosition.Left
		};

		public static readonly AdjacentPosition[] TopAndLeftPosition =
		{
			AdjacentPosition.Top,
			AdjacentPosition.Left
		};

		/// <summary>
		/// Goes clockwise from Top through all eight neighbors. The diagonal and orthogonal sets
		/// above also run clockwise.
		/// </summary>
		public static readonly AdjacentPosition[] AllPositions =
		{
			AdjacentPosition.Top,
			AdjacentPosition.TopRight,
			AdjacentPosition.Right,
			AdjacentPosition.BottomRight,
			AdjacentPosition.Bottom,
			AdjacentPosition.BottomLeft,
			AdjacentPosition.Left,
			AdjacentPosition.TopLeft
		};

		/// <summary>
		/// Casts each element in order. An element that can't be unboxed to AdjacentPosition throws
		/// while the array is built.
		/// </summary>
		public static AdjacentPosition[] FromUntypedParamsArray(params object[] parameters)
		{
			return parameters.Cast<AdjacentPosition>().ToArray();
		}

		public static object[] ToUntypedParamsArray(params AdjacentPosition[] adjacentPositions)
		{
			return adjacentPositions.Cast<object>().ToArray();
		}
	}
}
