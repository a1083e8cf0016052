namespace WelneLio
{
	public class RangeChecker
	{
		/// <summary>
		/// ベース位置 (中心座標)
		/// </summary>
		Vector _center;

		public Vector Center
		{
			get
			{
				return _center;
			}
			set
			{
				_center = value;
				// Any assignment, even of the same value, forces Range to be rebuilt on its next
				// read.
				_isDirty = true;
			}
		}

		/// <summary>
		/// 計算のキャッシュ
		/// </summary>
		private Parallelogram _range;

		/// <summary>
		/// 範囲
		/// </summary>
		public Parallelogram Range
		{
			get
			{
				if (_isDirty)
				{
					// Radius is a half-extent per axis: center (5,5), radius (2,3) gives corners
					// (3,2) and (7,8).
					_range = new Parallelogram(Center - Radius, Center + Radius);
					_isDirty = false;
				}
				return _range;
			}
		}

		/// <summary>
		/// 半径
		/// </summary>
		public Vector Radius { get; }

		/// <summary>
		/// <see cref="Center"/> または <see cref="Radius"/> が変更されたフラグ (<see cref="Range"/> を更新すべきかどうか)
		/// </summary>
		private bool _isDirty = true;

		/// <summary>
		/// 中心が (0, 0) のインスタンスを構築する
		/// </summary>
		/// <param name="radius"></param>
		public RangeChecker(Vector radius)
		{
			Radius = radius;
		}

		/// <summary>
		/// 指定した範囲のインスタンスを構築する
		/// </summary>
		/// <param name="range"></param>
		public RangeChecker(Range range)
		{
			// Half width and height, so the rebuilt Range covers the same box: (0,0)-(4,2) gives
			// radius (2,1), center (2,1).
			Radius = new Vector(range.Width / 2, range.Height / 2);
			Center = range.Center;
		}

		/// <summary>
		/// <paramref name="target"/> 方向の最大射程上の点を返す
		/// </summary>
		public void Check(Vector target, out Vector intersection, out PolarVector direction)
		{
			// If the target is inside, Solve returns 0 to 1, so intersection is the target and
			// direction has zero length.
			var line = new LineSegment(Center, target);
			var r = this.Range.Solve(line);
			intersection = r.IntersectionToDestination(line);
			direction = new PolarVector(target - intersection);
		}

		public void Check(LineSegment line, out Vector intersectionToOrigin, out PolarVector directionToOrigin, out Vector intersectionToDestination, out PolarVector directionToDestination)
		{
			var r = this.Range.Solve(line);
			intersectionToOrigin = r.IntersectionToOrigin(line);
			directionToOrigin = new PolarVector(line.Origin - intersectionToOrigin);
			intersectionToDestination = r.IntersectionToDestination(line);
			directionToDestination = new PolarVector(line.Destination - intersectionToDestination);
		}
	}
}
