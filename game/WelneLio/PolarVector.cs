/*
 * Holds a vector as a radius and an Angle, built from a Cartesian vector's length and direction or
 * from the difference of two points, and converts back through cosine and sine.
 */
using System;

namespace WelneLio
{
	public readonly struct PolarVector
	{
		public PolarVector(float radius, Angle angle)
		{
			Radius = radius;
			Angle = angle;
		}

		public PolarVector(Vector v)
			: this((float)v.Length, Angle.FromVector(v))
		{
		}

		public PolarVector(Vector origin, Vector destination)
			: this(destination - origin)
		{
		}

		public float Radius { get; }

		public Angle Angle { get; }
	}

	public static class PolarVectorExtensions
	{
		public static Vector ToOrthogonal(this PolarVector v)
			=> new Vector((float)(v.Radius * Math.Cos(v.Angle.Radian)), (float)(v.Radius * Math.Sin(v.Angle.Radian)));

		public static PolarVector ToPoler(this Vector v)
			=> new PolarVector(v);
	}
}
