using System;
using System.IO;
using System.Linq;
using GeneratedCommon.Api;
using GeneratedCommon.Serialization;
using GeneratedCommon.Serialization.Json;
using ApplicationException = GeneratedCommon.Api.ApplicationException;
using WelneLio.Timeline;
using Xunit;
using PerfFactory = GeneratedCommon.Serialization.PerfInterop.SerializerFactory;

namespace DotRike.Tests
{
	public class Gc5EasingApiTests
	{
		[Fact]
		public void EveryCurveInEveryModeRunsFromZeroToOne()
		{
			foreach (var type in Enum.GetValues<EasingFunctionType>().Where(t => t != EasingFunctionType.EasingFunction))
				foreach (var mode in Enum.GetValues<EasingMode>())
				{
					var e = type == EasingFunctionType.Steps ? new Steps(4) : EasingFunction.New(type);
					Assert.Equal(type, e.Discriminator);
					e.Mode = mode;
					Assert.True(Math.Abs(e.Ease(0)) < 1e-4 && Math.Abs(e.Ease(1) - 1) < 1e-4, $"{type} {mode}: {e.Ease(0)} .. {e.Ease(1)}");
				}
			Assert.Equal(0.25f, new PowerEase { Power = 2 }.Ease(0.5f));
			Assert.Equal(2 / 3f, new Steps(4).Ease(0.6f));
			Assert.IsType<BackEase>(EasingFunction.New(EasingFunctionType.EasingFunction)); // the base falls through to BackEase
		}

		[Fact]
		public void StepsRejectsACountBelowOne()
		{
			var s = new Steps();
			Assert.Equal(1f, s.Ease(0.1f)); // a single step is full once t leaves 0
			Assert.Throws<ArgumentOutOfRangeException>(() => s.StepCount = 0);
			s.StepCount = 3;
			Assert.Equal(3, s.StepCount);
		}

		[Fact]
		public void CurvesTravelByTheirDiscriminator()
		{
			var bytes = PerfFactory.Instance.SerializeToBytes(new PowerEase(EasingMode.EaseOut, 3));
			var back = Assert.IsType<PowerEase>(PerfFactory.Instance.Deserialize<EasingFunction>(bytes));
			Assert.Equal((EasingMode.EaseOut, 3d), (back.Mode, back.Power));
			Assert.Contains("\"step_count\":5", new Steps(5).ToJson());
		}

		[Fact]
		public void ApiErrorIsFramedAndReadBack()
		{
			var handler = new DefaultApplicationErrorHandler(JsonSerializerFactory.Instance, null);
			var stream = new MemoryStream();
			handler.Serialize(new ApplicationError(ApplicationErrorType.Retry, "busy"), stream);
			var response = stream.ToArray();
			Assert.True(handler.HasError(response));
			var e = Assert.IsType<ApplicationException>(handler.ToException(response));
			Assert.Equal((ApplicationErrorType.Retry, "busy"), (e.Type, e.Message));
			Assert.True(e.IsTimeout());
			Assert.False(e.IsErrorNone());
			// Not framed, too short, or absent.
			Assert.False(handler.HasError(new byte[] { 0, 0, 0, 1, 0 }));
			Assert.False(handler.HasError(new byte[] { 0, 0 }));
			Assert.Null(handler.ToException(null));
		}

		[Fact]
		public void ExceptionChainsDecomposeIntoLeaves()
		{
			var chain = new AggregateException(new InvalidOperationException("a", new ApplicationException(ApplicationErrorType.None, "b")), new TimeoutException("c"));
			var infos = ApplicationExceptionInfo.Create(chain, x => x is TimeoutException ? new ApplicationError(ApplicationErrorType.Retry, "later") : null).ToList();
			Assert.Equal(new[] { ApplicationErrorType.Retry }, infos.Select(x => x.Type)); // the wrapped ApplicationException is no leaf of its own
			var leaves = ApplicationExceptionInfo.Decompose(chain).ToList();
			Assert.Equal(2, leaves.Count);
			Assert.StartsWith("b\r\na\r\n", leaves[0].Item2);
			Assert.False(chain.IsTimeout());
			Assert.True(new AggregateException(new ApplicationException(ApplicationErrorType.None)).IsErrorNone());
			Assert.Contains("b", new ApplicationException(ApplicationErrorType.Logout, "b", new Exception("inner")).Error.Message);
		}
	}
}
