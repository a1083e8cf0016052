/*
 * Models a parallelogram as the overlap of two strips, each a pair of parallel lines, and finds
 * which part of a line segment lies inside it. Contains requires a point to be inside both strips.
 * Solve keeps the segment parameters where it crosses one strip's lines within the other strip,
 * and takes the smallest and largest as the overlap.
 */
using System;

namespace WelneLio
{
	/// <summary>
	/// 平行線が並んだ平面
	/// </summary>
	/// <remarks>
	/// <see cref="Range"/>の一般形のイメージ
	/// ただし <see cref="Vector"/> での表現では線分の組をプロットできないので、<see cref="ParallelLine"/> 構造体を定義している
	/// </remarks>
	public class Parallelogram
	{
		public Parallelogram(Single x1, Single y1, Single x2, Single y2, Single x3, Single y3)
			: this(new Vector(x1, y1), new Vector(x2, y2), new Vector(x3, y3))
		{ }

		public Parallelogram(Vector p1, Vector p2, Vector p3)
		{
			Corner1 = p1;
			Corner2 = p2;
			Corner3 = p3;
			// The fourth corner is opposite p2: p1=(0,0), p2=(1,0), p3=(1,1) gives (0,1).
			Corner4 = p3 - p2 + p1;
			Side1 = ParallelLine.FromPoints(Vector.GetNormal(p1, p2), p1, p3);
			Side2 = ParallelLine.FromPoints(Vector.GetNormal(p2, p3), p1, p3);
		}

		public Parallelogram(Single x1, Single y1, Single x2, Single y2)
			: this(new Vector(x1, y1), new Vector(x2, y2))
		{ }

		public Parallelogram(Vector p1, Vector p2)
		{
			Corner1 = p1;
			// Axis-aligned case with p1 and p2 as opposite corners, in order around the edge:
			// p1=(0,0), p2=(2,1) gives (0,0), (0,1), (2,1), (2,0).
			Corner2 = new Vector(p1.X, p2.Y);
			Corner3 = p2;
			Corner4 = new Vector(p2.X, p1.Y);
			Side1 = ParallelLine.Horizontal(p1.Y, p2.Y);
			Side2 = ParallelLine.Vertical(p1.X, p2.X);
		}

		public Vector Corner1 { get; }

		public Vector Corner2 { get; }

		public Vector Corner3 { get; }

		public Vector Corner4 { get; }

		public ParallelLine Side1 { get; }

		public ParallelLine Side2 { get; }

		public bool Contains(Vector p)
			=> Side1.Contains(p) == 0 && Side2.Contains(p) == 0;

		/// <summary>
		/// 線分に対するこの平行四辺形の侵入距離を求める
		/// </summary>
		public QuadraticRoots Solve(LineSegment line)
		{
			// Both endpoints inside means the whole segment, parameters 0 to 1, overlaps.
			if (Contains(line.Origin) && Contains(line.Destination))
				return new QuadraticRoots(0, 1);

			// NaN marks that no crossing has been kept yet; with no crossing both come back NaN.
			float k1 = float.NaN, k2 = float.NaN;
			Solve(this.Side1, this.Side2, line, ref k1, ref k2);
			Solve(this.Side2, this.Side1, line, ref k1, ref k2);
			// NaN never compares equal, so equal values mean a single crossing and the inside
			// endpoint supplies the other bound: origin inside and a crossing at 0.5 yields (0,
			// 0.5).
			if (k1 == k2)
			{
				if (Contains(line.Origin)) return new QuadraticRoots(0, k2);
				if (Contains(line.Destination)) return new QuadraticRoots(k2, 1);
			}
			return new QuadraticRoots(k1, k2);
		}

		static void Solve(ParallelLine sideToSolve, ParallelLine sideToClip, LineSegment line, ref float kMin, ref float kMax)
		{
			float k1, k2;
			sideToSolve.Solve(line, out k1, out k2);
			Clip(sideToClip, line, k1, ref kMin, ref kMax);
			Clip(sideToClip, line, k2, ref kMin, ref kMax);
		}

		static void Clip(ParallelLine sideToClip, LineSegment line, float k, ref float kMin, ref float kMax)
		{
			// A crossing counts only if it lies on the segment and within the other strip.
			if (0 <= k && k <= 1)
			{
				var p = line.PointAt(k);
				if (sideToClip.Contains(p) == 0)
				{
					if (float.IsNaN(kMin) || kMin > k) kMin = k;
					if (float.IsNaN(kMax) || kMax < k) kMax = k;
				}
			}
		}
	}

	/// <summary>
	/// 2次方程式の解
	/// </summary>
	public readonly struct QuadraticRoots
	{
		public QuadraticRoots(float origin, float destination)
		{
			Origin = origin;
			Destination = destination;
		}

		public float Origin { get; }

		public float Destination { get; }

		/// <summary>
		/// 交点
		/// </summary>
		public Vector IntersectionToOrigin(LineSegment line)
			=> line.PointAt(this.Origin);

		/// <summary>
		/// 交点
		/// </summary>
		public Vector IntersectionToDestination(LineSegment line)
			=> line.PointAt(this.Destination);
	}
}
