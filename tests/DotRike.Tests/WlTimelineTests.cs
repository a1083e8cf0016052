using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using WelneLio.Timeline;
using WelneLio.Times;
using WelneLio.Updatables;
using Xunit;

namespace DotRike.Tests
{
	public class WlTimelineTests
	{
		class ManualClock : IClock { public TimeSpan CurrentTime { get; set; } }

		// The frame loop's context: posts run when it is pumped.
		internal class FrameContext : SynchronizationContext
		{
			readonly Queue<Action> _posts = new Queue<Action>();
			public override void Post(SendOrPostCallback d, object state) => _posts.Enqueue(() => d(state));
			public void Pump() { while (_posts.Count > 0) _posts.Dequeue()(); }
		}

		[Fact]
		public async Task FloatAnimationReachesTo()
		{
			// Each frame moves the clock on 50 ms, whatever real time the frame took.
			var clock = new ManualClock();
			var anim = new FloatAnimation { From = 2, To = 10, Duration = new Duration(200), Clock = clock };
			int ticks = 0;
			await anim.StartAsync(() => { ticks++; clock.CurrentTime += TimeSpan.FromMilliseconds(50); }, CancellationToken.None);
			Assert.Equal(10f, anim.Value);
			Assert.Equal(5, ticks);
		}

		[Fact]
		public void ProgressFollowsTheClockWithAutoReverse()
		{
			var clock = new ManualClock();
			var anim = new IntegerAnimation { From = 0, To = 100, Duration = new Duration(TimeSpan.FromSeconds(1)), AutoReverse = true, RepeatBehavior = RepeatBehavior.Once, Clock = clock };
			anim.Start();
			clock.CurrentTime = TimeSpan.FromMilliseconds(250);
			anim.Update();
			Assert.Equal(25, anim.Value);
			clock.CurrentTime = TimeSpan.FromMilliseconds(1500);
			anim.Update();
			Assert.Equal(50, anim.Value);
			clock.CurrentTime = TimeSpan.FromSeconds(3);
			anim.Update();
			Assert.Equal(0, anim.Value);
			Assert.Equal(TimelineState.Stop, anim.State);
		}

		[Fact]
		public void TimelineInstructionRunsOnFrameDeltas()
		{
			var context = new FrameContext();
			var previous = SynchronizationContext.Current;
			SynchronizationContext.SetSynchronizationContext(context);
			var anim = new DoubleAnimation { From = 1, To = 0, Duration = new Duration(100) };
			var x = new TimelineInstruction(anim);
			var keeper = new FixedTimekeeper(new ElapsedTime(TimeSpan.FromMilliseconds(16)));
			var time = new UpdateTime(keeper.Elapsed);
			int n = 0;
			for (; !x.IsCompleted; n++)
			{
				keeper.Update();
				time.Update(keeper.Elapsed);
				x.Update(time);
				context.Pump();
			}
			SynchronizationContext.SetSynchronizationContext(previous);
			Assert.Equal(7, n);
			Assert.True(anim.IsDisposed);
			Assert.Equal(0, anim.Value);
		}

		[Fact]
		public async Task CancelOrInactiveEndsTheAnimationQuietly()
		{
			using var cts = new CancellationTokenSource();
			var anim = new FloatAnimation { From = 0, To = 1, Duration = new Duration(TimeSpan.FromSeconds(10)) };
			var task = anim.StartAsync(cts.Token);
			cts.Cancel();
			await task;
			Assert.True(anim.Value < 1);

			var stopped = new FloatAnimation { From = 0, To = 1, Duration = new Duration(TimeSpan.FromSeconds(10)), IsActive = () => false };
			await stopped.StartAsync(CancellationToken.None);
			Assert.Equal(0f, stopped.Value);
		}
	}
}
