using System;

namespace WelneLio
{
	/// <summary>
	/// 2次元ベクトル
	/// </summary>
	public readonly struct Vector
	{
		public Vector(float x, float y)
		{
			X = x;
			Y = y;
		}

		public float X { get; }

		public float Y { get; }

		public double Length
			=> Math.Sqrt((double)X * X + (double)Y * Y);

		public static Vector operator +(Vector a, Vector b)
			=> new Vector(a.X + b.X, a.Y + b.Y);

		public static Vector operator -(Vector a, Vector b)
			=> new Vector(a.X - b.X, a.Y - b.Y);

		/// <summary>
		/// <paramref name="a"/> から <paramref name="b"/> への向きに垂直なベクトル (左回り)
		/// </summary>
		public static Vector GetNormal(Vector a, Vector b)
			=> new Vector(a.Y - b.Y, b.X - a.X);
	}

	/// <summary>
	/// 角度 (ラジアンで保持する)
	/// </summary>
	public readonly struct Angle
	{
		Angle(float radian)
		{
			Radian = radian;
		}

		public float Radian { get; }

		public float Degree
			=> (float)(Radian * 180 / Math.PI);

		public static Angle FromRadian(float radian)
			=> new Angle(radian);

		public static Angle FromDegree(float degree)
			=> new Angle((float)(degree * Math.PI / 180));

		/// <summary>
		/// X 軸の正の向きから左回りの角度
		/// </summary>
		public static Angle FromVector(Vector v)
			=> new Angle((float)Math.Atan2(v.Y, v.X));
	}

	/// <summary>
	/// 線分
	/// </summary>
	public readonly struct LineSegment
	{
		public LineSegment(Vector origin, Vector destination)
		{
			Origin = origin;
			Destination = destination;
		}

		public Vector Origin { get; }

		public Vector Destination { get; }

		/// <summary>
		/// 0 が始点、1 が終点
		/// </summary>
		public Vector PointAt(float k)
			=> new Vector(Origin.X + (Destination.X - Origin.X) * k, Origin.Y + (Destination.Y - Origin.Y) * k);
	}

	/// <summary>
	/// 平行な2直線に挟まれた帯
	/// </summary>
	public readonly struct ParallelLine
	{
		ParallelLine(Vector normal, float d1, float d2)
		{
			Normal = normal;
			Min = Math.Min(d1, d2);
			Max = Math.Max(d1, d2);
		}

		/// <summary>
		/// 2直線の法線
		/// </summary>
		public Vector Normal { get; }

		public float Min { get; }

		public float Max { get; }

		/// <summary>
		/// 法線 <paramref name="normal"/> に垂直で、<paramref name="p1"/> と <paramref name="p2"/> を通る2直線
		/// </summary>
		public static ParallelLine FromPoints(Vector normal, Vector p1, Vector p2)
			=> new ParallelLine(normal, Dot(normal, p1), Dot(normal, p2));

		public static ParallelLine Horizontal(float y1, float y2)
			=> new ParallelLine(new Vector(0, 1), y1, y2);

		public static ParallelLine Vertical(float x1, float x2)
			=> new ParallelLine(new Vector(1, 0), x1, x2);

		/// <summary>
		/// 帯の内側 (境界を含む) なら 0、<see cref="Min"/> 側の外なら -1、<see cref="Max"/> 側の外なら 1
		/// </summary>
		public int Contains(Vector p)
		{
			var d = Dot(Normal, p);
			return d < Min ? -1 : d > Max ? 1 : 0;
		}

		/// <summary>
		/// 線分が2直線と交わる媒介変数 (線分と平行なら NaN)
		/// </summary>
		public void Solve(LineSegment line, out float k1, out float k2)
		{
			var o = Dot(Normal, line.Origin);
			var delta = Dot(Normal, line.Destination) - o;
			if (delta == 0)
			{
				k1 = k2 = float.NaN;
				return;
			}
			k1 = (Min - o) / delta;
			k2 = (Max - o) / delta;
		}

		static float Dot(Vector a, Vector b)
			=> a.X * b.X + a.Y * b.Y;
	}

	/// <summary>
	/// 百万分率で表す割合
	/// </summary>
	public readonly struct Ratio
	{
		public Ratio(int perMillion)
		{
			PerMillion = perMillion;
		}

		public int PerMillion { get; }
	}

	/// <summary>
	/// 確率と値のペア
	/// </summary>
	public interface IProbabilityItem<out T>
	{
		double Probability { get; }

		T Item { get; }
	}
}
