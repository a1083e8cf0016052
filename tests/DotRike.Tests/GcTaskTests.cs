using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.ApplicationModel;
using GeneratedCommon.Common;
using GeneratedCommon.Tasks;
using SystemAsync;
using Xunit;

namespace DotRike.Tests
{
	[Collection("Application")]
	public class GcTaskTests
	{
		static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

		[Fact]
		public async Task TaskExtensionsChainSuccessErrorsAndSequences()
		{
			var seen = new List<string>();
			await Task.FromResult(2).OnSuccess(x => seen.Add($"ok{x}"));
			Assert.Equal(5, await Task.FromResult(2).OnSuccess(x => x + 3));
			await Task.FromException(new InvalidOperationException("handled")).OnError<InvalidOperationException>(e => seen.Add(e.Message));
			await Assert.ThrowsAsync<ArgumentException>(() => Task.FromException(new ArgumentException()).OnError<InvalidOperationException>(_ => { }));
			Assert.Equal(TaskStatus.Faulted, await Task.FromException(new Exception()).Then(t => t.Status));
			var tcs = new TaskCompletionSource<int>();
			Task.FromResult(7).PropagateTo(tcs);
			Assert.Equal(7, await tcs.Task);
			await new AsyncAction[] { async ct => { await Task.Yield(); seen.Add("1"); }, ct => { seen.Add("2"); return Task.CompletedTask; } }.SequentialWhenAll();
			Assert.Equal(new[] { "ok2", "handled", "1", "2" }, seen);
		}

		[Fact]
		public void FireAndForgetAndFireReportFaultsToApplication()
		{
			var reported = new List<Exception>();
			Application.Current = new Application(null, reported.Add);
			var boom = new InvalidOperationException();
			Task.FromException(boom).FireAndForget();
			Task.FromCanceled(new CancellationToken(true)).FireAndForget();
			new ValueTask(Task.FromException(boom)).FireAndForget();
			var completed = 0;
			Task.FromResult(1).Fire(_ => completed++);
			Task.FromException(boom).Fire(_ => completed++);
			Assert.Equal(1, completed);
			Assert.Equal(3, reported.Count);
			Assert.Same(boom, ((AggregateException)reported[0]).InnerException);
			Assert.Same(boom, reported[1]);
		}

		[Fact]
		public async Task RxInteropTakesFirstLastAndCancelsOnValue()
		{
			Assert.Equal(5, await Observable.Return(5).ToFirstValueTask());
			var s = new Subject<int>();
			var first = s.ToFirstValueTask(x => x > 1);
			var firstTask = s.ToFirstTask();
			var last = s.ToTask();
			var sub = s.ToCancellationToken();
			Assert.False(sub.CancellationToken.IsCancellationRequested);
			s.OnNext(1);
			Assert.True(sub.CancellationToken.IsCancellationRequested);
			s.OnNext(2);
			s.OnNext(3);
			s.OnCompleted();
			Assert.Equal(2, await first);
			Assert.Equal(1, await firstTask);
			Assert.Equal(3, await last);
			sub.Dispose();
		}

		[Fact]
		public async Task ToFirstTaskOfEmptySequenceIsCanceled()
		{
			await Assert.ThrowsAsync<TaskCanceledException>(() => Observable.Empty<int>().ToFirstTask());
		}

		[Fact]
		public async Task SingleThreadContextRunsPostsInOrderAndReportsFaults()
		{
			var reported = new List<Exception>();
			Application.Current = new Application(null, reported.Add);
			var ctx = new SingleThreadSynchronizationContext();
			var order = new List<int>();
			var done = new TaskCompletionSource<int>();
			ctx.Post(_ => order.Add(1), null);
			ctx.Post(_ => throw new InvalidOperationException(), null);
			ctx.Post(_ => throw new OperationCanceledException(), null);
			ctx.Post(_ => { order.Add(2); done.SetResult(Environment.CurrentManagedThreadId); }, null);
			Assert.NotEqual(Environment.CurrentManagedThreadId, await done.Task.WaitAsync(Wait));
			// Stop with a loop handler while the loop thread is busy waits for it, then runs what is left.
			var gate = new ManualResetEventSlim();
			ctx.Post(_ => { ctx.Post(s => order.Add(3), null); gate.Wait(); }, null);
			var stop = Task.Run(() => ctx.Stop(() => false));
			await Task.Delay(50);
			gate.Set();
			await stop.WaitAsync(Wait);
			await ctx.Stop().WaitAsync(Wait);
			Assert.Equal(new[] { 1, 2, 3 }, order);
			Assert.IsType<InvalidOperationException>(Assert.Single(reported));
		}

		[Fact]
		public void CancellationTokenBundleReportsTheCanceledKey()
		{
			var a = new CancellationTokenSource();
			var b = new CancellationTokenSource();
			var bundle = new CancellationTokenBundle<string>(new KeyValuePair<string, CancellationToken>("a", a.Token), new KeyValuePair<string, CancellationToken>("b", b.Token));
			var fired = new List<string>();
			Assert.Null(bundle.IsCancellationRequested);
			using (bundle.Register(fired.Add))
				b.Cancel();
			a.Cancel();
			Assert.Equal(new[] { "b" }, fired);
			Assert.Equal("a", bundle.IsCancellationRequested);
			Assert.False(bundle["none"].CanBeCanceled);
			Assert.Equal("A", bundle.Convert(k => k.ToUpper()).IsCancellationRequested);
			Assert.Null(CancellationTokenBundle<string>.None.IsCancellationRequested);
		}

		[Fact]
		public async Task TaskQueueRunsJobsUnderTheLimit()
		{
			int running = 0, peak = 0, done = 0;
			AsyncAction job = async ct =>
			{
				var n = Interlocked.Increment(ref running);
				lock (this) peak = Math.Max(peak, n);
				await Task.Delay(10, ct);
				Interlocked.Decrement(ref running);
				Interlocked.Increment(ref done);
			};
			await new TaskQueue(Enumerable.Repeat(job, 6), 2).Run(default).WaitAsync(Wait);
			Assert.Equal(6, done);
			Assert.Equal(2, peak);
		}

		[Fact]
		public async Task AFailingJobStopsTaskQueueAndCancelsTheOthers()
		{
			var started = 0;
			var otherCt = default(CancellationToken);
			var jobs = new AsyncAction[]
			{
				async ct => { started++; await Task.Delay(10); throw new InvalidOperationException(); },
				async ct => { started++; otherCt = ct; await Task.Delay(Timeout.Infinite, ct); },
				ct => { started++; return Task.CompletedTask; },
			};
			var ex = await Assert.ThrowsAsync<AggregateException>(() => new TaskQueue(jobs, 2).Run(default).WaitAsync(Wait));
			Assert.IsType<InvalidOperationException>(ex.InnerException);
			Assert.Equal(2, started);
			Assert.True(otherCt.IsCancellationRequested);
		}

		[Fact]
		public async Task CancellationEndsWaitsAndRuns()
		{
			var cts = new CancellationTokenSource();
			var s = new Subject<int>();
			var toTask = s.ToTask(cts.Token);
			var quiet = s.ToFirstValueTask(cts.Token, noThrowOnCanceled: true);
			var vt = cts.Token.ToValueTask();
			Assert.False(vt.IsCompleted);
			// A status poll after a continuation is hooked keeps it hooked.
			var polled = cts.Token.ToValueTask();
			var resumed = polled.AsTask();
			Assert.False(polled.IsCompleted);
			var queue = new TaskQueue(new AsyncAction[] { ct => Task.Delay(Timeout.Infinite, ct) }).Run(cts.Token);
			var ran = new List<int>();
			var seq = new AsyncAction[] { ct => { ran.Add(1); cts.Cancel(); return Task.CompletedTask; }, ct => { ran.Add(2); return Task.CompletedTask; } }.SequentialWhenAll(cts.Token);
			await Assert.ThrowsAnyAsync<OperationCanceledException>(() => seq);
			Assert.Equal(new[] { 1 }, ran);
			await Assert.ThrowsAsync<TaskCanceledException>(() => toTask);
			Assert.Equal(0, await quiet);
			Assert.Equal(0, await s.ToTask(cts.Token, noThrowOnCanceled: true));
			var late = new CancellationTokenSource();
			var cancelsOnSubscribe = Observable.Create<int>(o => { late.Cancel(); return () => { }; });
			await Assert.ThrowsAsync<TaskCanceledException>(() => cancelsOnSubscribe.ToTask(late.Token).WaitAsync(Wait));
			await vt;
			await resumed.WaitAsync(Wait);
			await Assert.ThrowsAnyAsync<OperationCanceledException>(() => queue.WaitAsync(Wait));
		}
	}
}
