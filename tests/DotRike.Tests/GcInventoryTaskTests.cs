using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Collections;
using GeneratedCommon.Tasks;
using WelneLio.ComponentModel.Inventories;
using WelneLio.Inventories;
using Xunit;

namespace DotRike.Tests
{
	public class GcInventoryTaskTests
	{
		class Weapon : IIdentifiable
		{
			public Weapon(int id, int power) { Id = id.ToIdentity(); Power = power; }
			public Identity Id { get; }
			public int Power;
		}

		class Job : IComparable<Job>, IEquatable<Job>, IPriorityQueueItem<Job>
		{
			PriorityQueueItemState<Job> _state;
			public ref PriorityQueueItemState<Job> State => ref _state;
			public int CompareTo(Job other) => 0;
			public bool Equals(Job other) => ReferenceEquals(this, other);
		}

		static int[] Powers(IEnumerable<Weapon> items) => items.Select(x => x.Power).ToArray();

		[Fact]
		public void OrderedListsFilteredViewsAndCountsFollowUpdatesAndResets()
		{
			var inv = new DictionaryInventory<Weapon>(false);
			inv.Reset(new[] { new Weapon(1, 1), new Weapon(3, 3) });
			var all = new List<Weapon>();
			var strong = new List<Weapon>();
			var view = inv.Where(w => w.Power > 5);
			inv.Bind(inv.Items, all, (w, _) => w, w => w.Power, w => w.Power, Comparer<int>.Default);
			view.Bind(view.Items, strong, (w, _) => w, w => w.Power, w => w.Power, Comparer<int>.Default);
			inv.Add(new Weapon(5, 5));
			inv.Add(new Weapon(2, 2));
			Assert.Equal(new[] { 5, 3, 2, 1 }, Powers(all));
			inv.Update(new Weapon(2, 7));
			Assert.Equal(new[] { 7, 5, 3, 1 }, Powers(all));
			Assert.Equal(new[] { 7 }, Powers(strong));
			inv.Update(new Weapon(2, 1));
			Assert.Equal(new[] { 5, 3, 1, 1 }, Powers(all));
			Assert.Empty(strong);

			var counts = 0;
			inv.CountChanged().Subscribe(_ => counts++);
			inv.Reset(new[] { new Weapon(8, 8), new Weapon(9, 9) });
			Assert.Equal(1, counts);
			inv.Reset(new[] { new Weapon(8, 8), new Weapon(6, 6) });
			Assert.Equal(1, counts);
		}

		[Fact]
		public void CappedOrderedListTrimsTheEndOrWithRemoveFirstTheFront()
		{
			var inv = new DictionaryInventory<Weapon>(false);
			inv.Reset(new[] { new Weapon(1, 1), new Weapon(3, 3), new Weapon(5, 5) });
			var top = new List<Weapon>();
			var low = new List<Weapon>();
			inv.Bind(inv.Items, top, (w, _) => w, w => w.Power, w => w.Power, Comparer<int>.Default, max: 2);
			inv.Bind(inv.Items, low, (w, _) => w, w => w.Power, w => w.Power, Comparer<int>.Default, max: 2, removeFirst: true);
			Assert.Equal(new[] { 5, 3 }, Powers(top));
			Assert.Equal(new[] { 3, 1 }, Powers(low));
			inv.Add(new Weapon(7, 7));
			inv.Add(new Weapon(2, 2));
			Assert.Equal(new[] { 7, 5 }, Powers(top));
			Assert.Equal(new[] { 2, 1 }, Powers(low));
		}

		[Fact]
		public async Task AwaitsStayOnTheLoopThreadAndACanceledFirstValueTaskUnsubscribes()
		{
			var ctx = new SingleThreadSynchronizationContext();
			var threads = new TaskCompletionSource<(int, int)>(TaskCreationOptions.RunContinuationsAsynchronously);
			ctx.Post(async _ =>
			{
				var before = Environment.CurrentManagedThreadId;
				await Task.Delay(1);
				threads.SetResult((before, Environment.CurrentManagedThreadId));
			}, null);
			var (loop, after) = await threads.Task.WaitAsync(TimeSpan.FromSeconds(5));
			await ctx.Stop().WaitAsync(TimeSpan.FromSeconds(5));
			Assert.Equal(loop, after);

			var s = new Subject<int>();
			var cts = new CancellationTokenSource();
			var first = s.ToFirstValueTask(cts.Token);
			cts.Cancel();
			await Assert.ThrowsAsync<OperationCanceledException>(async () => await first);
			Assert.False(s.HasObservers);
		}

		[Fact]
		public void PriorityQueueSaysNothingIsLeftAndConcurrentSetKeepsFirstAddsOfRacingThreads()
		{
			var q = new PriorityQueue<Job>();
			var job = new Job();
			q.Enqueue(job, job);
			Assert.True(q.TryDequeue(out var got, out var second));
			Assert.Same(job, got);
			Assert.False(second.HasValue);

			const int trials = 300;
			var set = default(ConcurrentSet<int>);
			var lost = 0;
			// Each phase checks the trial before it, then hands the threads a fresh set to race on.
			using var barrier = new Barrier(4, b =>
			{
				if (b.CurrentPhaseNumber > 0 && set.Count() != 4) lost++;
				set = default;
			});
			var threads = Enumerable.Range(0, 4).Select(n => new Thread(() =>
			{
				for (var t = 0; t <= trials; t++)
				{
					barrier.SignalAndWait();
					set.TryAdd(n);
				}
			})).ToArray();
			foreach (var t in threads) t.Start();
			foreach (var t in threads) t.Join();
			Assert.Equal(0, lost);
		}
	}
}
