/*
 * Axis-aligned rectangle stored as sorted min and max bounds, with edge-inclusive point tests and
 * construction from a center and half-extents.
 */
using System;

namespace WelneLio
{
	public readonly struct Range
	{
		public float X1 { get; }

		public float Y1 { get; }

		public float X2 { get; }

		public float Y2 { get; }

		public Range(Vector p, Vector q)
			: this(p.X, p.Y, q.X, q.Y)
		{
		}

		public Range(float x1, float y1, float x2, float y2)
		{
			// Bounds are sorted whatever the argument order: (3,1,1,4) gives X1=1, Y1=1, X2=3,
			// Y2=4.
			X1 = Math.Min(x1, x2);
			Y1 = Math.Min(y1, y2);
			X2 = Math.Max(x1, x2);
			Y2 = Math.Max(y1, y2);
		}

		public static Range FromCenter(Vector center, float radius)
			=> FromCenter(center, radius, radius);

		/// <summary>
		/// Radii are half-extents: center (5,5) and radius 2 give (3,3) to (7,7), width 4.
		/// </summary>
		public static Range FromCenter(Vector center, float radiusX, float radiusY)
			=> new Range(center.X - radiusX, center.Y - radiusY, center.X + radiusX, center.Y + radiusY);

		public static Range FromCenter(Vector center, Vector radius)
			=> FromCenter(center, radius.X, radius.Y);

		public bool Contains(float x, float y)
			=> X1 <= x && x <= X2 && Y1 <= y && y <= Y2;

		public bool Contains(Vector p)
			=> Contains(p.X, p.Y);

		public Vector Center
			=> new Vector((X1 + X2) / 2, (Y1 + Y2) / 2);

		public float Width
			=> X2 - X1;

		public float Height
			=> Y2 - Y1;
	}
}
