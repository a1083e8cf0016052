using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using WelneLio;
using WelneLio.Times;
using WelneLio.Updatables;
using Xunit;

namespace DotRike.Tests
{
	public class WlUpdatableTests
	{
		static readonly ElapsedTime Ms16 = new ElapsedTime(TimeSpan.FromMilliseconds(16));

		// Drives an instruction from a FixedTimekeeper; returns the number of ticks it ran.
		static int Drive(ContinualInstruction x, int max = 100, ContinualInstruction until = null)
		{
			until ??= x;
			var keeper = new FixedTimekeeper(Ms16);
			var time = new UpdateTime(keeper.Elapsed);
			int n = 0;
			while (!until.IsDisposed && n < max)
			{
				keeper.Update();
				time.Update(keeper.Elapsed);
				x.Update(time);
				n++;
			}
			return n;
		}

		[Fact]
		public void CollectionUpdatesAndDropsDisposedItems()
		{
			var c = new UpdatableCollection();
			var counter = new FrameCounter(1);
			c.Add(counter);
			Assert.Equal(0, c.Count);
			c.Update();
			Assert.Equal(1, c.Count);
			Assert.Null(c.Stop(() => false, TimeSpan.FromSeconds(1)));
			Assert.True(counter.IsDisposed);
			Assert.Equal(0, c.Count);
		}

		[Fact]
		public async Task DelayFinishesAfterItsTimeOnFixedClock()
		{
			var delay = new DelayInstruction(TimeSpan.FromMilliseconds(100));
			Assert.Equal(7, Drive(delay));
			Assert.True(delay.IsCompleted && !delay.IsCanceled);
			await delay;
		}

		[Fact]
		public void TimerFiresEachIntervalAndUntilElapsedTimeCompletes()
		{
			int fired = 0;
			var timer = new TimerInstruction(TimeSpan.FromMilliseconds(100), () => fired++);
			var until = new UntilElapsedTimeInstruction(new ElapsedTime(TimeSpan.FromMilliseconds(224)));
			var composite = new CompositeInstruction(timer, until);
			Assert.Equal(14, Drive(composite, until: until));
			Assert.Equal(2, fired);
			composite.Dispose();
			Assert.True(timer.IsDisposed);
			Assert.Throws<ArgumentException>(() => new TimerInstruction(TimeSpan.Zero, () => { }));
		}

		[Fact]
		public async Task CompletedFaultedAndCombinedInstructions()
		{
			Assert.Equal(5, await AwaitableInstruction.FromResult(5));
			await Assert.ThrowsAsync<InvalidOperationException>(async () => await AwaitableInstruction.FromException(new InvalidOperationException()));
			var a = new AwaitableInstructionCompletionSource();
			var b = new AwaitableInstructionCompletionSource<int>();
			var all = AwaitableInstruction.WhenAll(a.AwaitableInstruction, b.AwaitableInstruction);
			a.SetResult();
			Assert.False(all.IsCompleted);
			b.SetResult(3);
			Assert.True(all.IsCompleted && !all.IsCanceled);
			Assert.Equal(3, await b.AwaitableInstruction);
			Assert.Throws<ObjectDisposedException>(() => b.SetResult(4));
			var c = new AwaitableInstructionCompletionSource();
			var pending = new DelayInstruction(TimeSpan.FromSeconds(1));
			var any = AwaitableInstruction.WhenAny(c.AwaitableInstruction, pending);
			c.SetResult();
			Assert.True(any.IsCompleted && !any.IsCanceled);
		}

		[Fact]
		public void AwaitingAFinishedInstructionRunsAndKeepsNothing()
		{
			var ran = new bool[1];
			var weak = Await(ran);
			GC.Collect();
			GC.WaitForPendingFinalizers();
			Assert.True(ran[0]);
			Assert.False(weak.IsAlive);

			[MethodImpl(MethodImplOptions.NoInlining)]
			static WeakReference Await(bool[] ran)
			{
				var held = new object();
				AwaitableInstruction.CompletedInstruction.GetAwaiter().OnCompleted(() => ran[0] = held != null);
				return new WeakReference(held);
			}
		}

		[Fact]
		public async Task TaskInstructionSeesResultFaultAndCancelOnUpdate()
		{
			var tcs = new TaskCompletionSource<int>();
			using var cts = new CancellationTokenSource();
			var x = AwaitableInstruction.FromTask(tcs.Task, cts.Token);
			// The waiter ends its token's scope once the wait is over.
			x.GetAwaiter().OnCompleted(cts.Cancel);
			Drive(x, 2);
			Assert.False(x.IsCompleted);
			tcs.SetResult(8);
			Drive(x);
			Assert.Equal(8, await x);

			var faulted = AwaitableInstruction.FromTask(Task.FromException(new FormatException()));
			Drive(faulted);
			Assert.IsType<FormatException>(faulted.Exception);

			var cancelled = AwaitableInstruction.FromTask(Task.FromException(new AggregateException(new OperationCanceledException())));
			Drive(cancelled);
			Assert.True(cancelled.IsCanceled);
		}

		[Fact]
		public async Task CancelledInstructionThrowsWhenAwaited()
		{
			using var cts = new CancellationTokenSource();
			var delay = new DelayInstruction(TimeSpan.FromSeconds(1));
			delay.Cancel();
			Assert.True(delay.IsCanceled);
			await Assert.ThrowsAsync<OperationCanceledException>(async () => await delay);
			Assert.Throws<ObjectDisposedException>(() => delay.Cancel());
			var all = AwaitableInstruction.WhenAll(delay, AwaitableInstruction.CompletedInstruction);
			Assert.True(all.IsCanceled);
		}

		[Fact]
		public void DelegateUpdatableStopsAfterDispose()
		{
			int sum = 0;
			var d = new DelegateUpdatable<int>(x => sum += x);
			d.Update(2);
			d.Dispose();
			d.Update(3);
			Assert.Equal(2, sum);
		}

		[Fact]
		public async Task UpdateUntilAndWaitUntilComplete()
		{
			using var cts = new CancellationTokenSource();
			var inner = new FrameCounter(100);
			var until = new UpdateUntil(inner, default, cts.Token);
			var task = until.ToTask().AsTask();
			until.Update();
			Assert.False(task.IsCompleted);
			cts.Cancel();
			until.Update();
			await task;
			Assert.True(inner.IsDisposed);

			bool ready = false;
			var wait = new WaitUntil(_ => ready, null, default, default);
			var waitTask = wait.ToTask().AsTask();
			wait.Update();
			ready = true;
			wait.Update();
			await waitTask;
		}

		[Fact]
		public async Task UpdateUntilCompletesWhenInnerIsDisposedFromOutside()
		{
			var inner = new FrameCounter(100);
			var until = new UpdateUntil(inner, default, default);
			var task = until.ToTask().AsTask();
			inner.Dispose();
			until.Update();
			Assert.True(task.IsCompleted);
			await task;
		}

		[Fact]
		public void ClocksKeepTheirOwnTime()
		{
			var fixedKeeper = new FixedTimekeeper(Ms16);
			var framed = new RecordableFramedTimekeeper<FixedTimekeeper>(fixedKeeper);
			framed.Update();
			framed.SpeedRatio = 0.5;
			framed.Update();
			Assert.Equal(TimeSpan.FromMilliseconds(8), (TimeSpan)framed.DeltaTime);
			Assert.Equal(TimeSpan.FromMilliseconds(24), (TimeSpan)framed.Elapsed);
			Assert.Equal(2, framed.FrameTimes.Count);
			Assert.Equal(TimeSpan.FromMilliseconds(32), (TimeSpan)new ConcealedTimekeeper<FixedTimekeeper>(fixedKeeper).Elapsed);
			framed.Dispose();
			Assert.True(fixedKeeper.IsDisposed);

			var specified = new SpecifiedTimekeeper(new[] { new ElapsedTime(5), new ElapsedTime(9), new ElapsedTime(2) });
			specified.Update();
			specified.Update();
			Assert.Equal(9, specified.Elapsed.Ticks);
			Assert.Throws<InvalidOperationException>(() => specified.Update());
			specified.Update();
			Assert.Equal(9, specified.Elapsed.Ticks);
		}
	}
}
