using System;
using Range = WelneLio.Range;
using WelneLio;
using Xunit;

namespace DotRike.Tests
{
	public class GeometryTests
	{
		[Fact]
		public void RangeFromCenterContainsAndCenter()
		{
			var r = Range.FromCenter(new Vector(2, 3), 1, 2);
			Assert.True(r.Contains(new Vector(3, 5)));
			Assert.False(r.Contains(new Vector(3.1f, 5)));
			Assert.Equal(new Vector(2, 3), r.Center);
		}

		[Fact]
		public void ParallelogramContainsAndClipsASegment()
		{
			// A sheared parallelogram with corners (0,0), (2,0), (3,1), (1,1).
			var p = new Parallelogram(new Vector(0, 0), new Vector(2, 0), new Vector(3, 1));
			Assert.True(p.Contains(new Vector(2, 0.5f)));
			Assert.False(p.Contains(new Vector(0.2f, 0.9f)));
			// The horizontal segment y = 0.5 from x = -1 to 5 enters at x 0.5 and leaves at x 2.5.
			var line = new LineSegment(new Vector(-1, 0.5f), new Vector(5, 0.5f));
			var roots = p.Solve(line);
			Assert.Equal(0.5f, roots.IntersectionToOrigin(line).X, 3);
			Assert.Equal(2.5f, roots.IntersectionToDestination(line).X, 3);
			// One end inside: the range runs to that end.
			var half = new LineSegment(new Vector(1, 0.5f), new Vector(5, 0.5f));
			var r2 = p.Solve(half);
			Assert.Equal(0f, r2.Origin);
			Assert.Equal(2.5f, r2.IntersectionToDestination(half).X, 3);
			// A segment that misses stays NaN.
			Assert.True(float.IsNaN(p.Solve(new LineSegment(new Vector(-1, 3), new Vector(5, 3))).Origin));
		}

		[Fact]
		public void RangeCheckerGivesTheFarthestPointTowardATarget()
		{
			var checker = new RangeChecker(new Range(0, 0, 4, 2));
			checker.Check(new Vector(10, 1), out var hit, out var rest);
			Assert.Equal(4f, hit.X, 3);
			Assert.Equal(1f, hit.Y, 3);
			Assert.Equal(6f, rest.Radius, 3);
			checker.Check(new Vector(3, 1), out hit, out rest);
			Assert.Equal(new Vector(3, 1), hit);
			Assert.Equal(0f, rest.Radius);
		}

		[Fact]
		public void PolarVectorRoundTripsToOrthogonal()
		{
			var polar = new Vector(3, 4).ToPoler();
			Assert.Equal(5f, polar.Radius, 4);
			var back = polar.ToOrthogonal();
			Assert.Equal(3f, back.X, 4);
			Assert.Equal(4f, back.Y, 4);
			Assert.Equal(90f, new PolarVector(2, Angle.FromDegree(90)).Angle.Degree, 3);
		}

		[Fact]
		public void RatioClipAndProbabilityItem()
		{
			Assert.Equal(1_000_000, new Ratio(1_500_000).Clip().PerMillion);
			Assert.Equal(0, new Ratio(-3).Clip().PerMillion);
			Assert.Equal(400, new Ratio(400).Clip().PerMillion);
			IProbabilityItem<string> item = new ProbabilityItem<string>(0.25, "a");
			Assert.Equal(0.25, item.Probability);
			Assert.Equal("a", item.Item);
		}
	}
}
