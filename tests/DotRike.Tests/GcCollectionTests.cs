using System;
using System.Linq;
using System.Threading.Tasks;
using GeneratedCommon.Collections;
using WelneLio.Inventories;
using Xunit;

namespace DotRike.Tests
{
	public class GcCollectionTests
	{
		class Job : IComparable<Job>, IEquatable<Job>, IPriorityQueueItem<Job>
		{
			public int P;
			PriorityQueueItemState<Job> _state;
			public ref PriorityQueueItemState<Job> State => ref _state;
			public int CompareTo(Job other) => P.CompareTo(other.P);
			public bool Equals(Job other) => ReferenceEquals(this, other);
		}

		[Fact]
		public async Task PriorityQueueKeepsTheGreatestInFront()
		{
			var q = new PriorityQueue<Job>();
			var waiting = q.TakeAsync(default, default);
			var jobs = new[] { 3, 9, 1, 7 }.Select(p => new Job { P = p }).ToArray();
			foreach (var j in jobs) q.Enqueue(j, j);
			await waiting.WaitAsync(TimeSpan.FromSeconds(5));
			Assert.Equal(9, q.First.P);
			Assert.True(q.Remove(jobs[3]));
			Assert.False(q.Remove(jobs[3]));
			jobs[2].P = 10;
			q.Update(jobs[2], jobs[2]);
			await q.TakeAsync(jobs[1], default);
			var order = new System.Collections.Generic.List<int>();
			while (q.TryDequeue(out var j)) order.Add(j.P);
			Assert.Equal(new[] { 10, 9, 3 }, order);
		}

		[Fact]
		public async Task TakeAsyncCompletesWhenTheSeenFrontWasTaken()
		{
			var q = new PriorityQueue<Job>();
			var j = new Job { P = 1 };
			q.Enqueue(j, j);
			q.Dequeue();
			await q.TakeAsync(j, default).WaitAsync(TimeSpan.FromSeconds(5));
		}

		[Fact]
		public void CompactSetFindsItsKeys()
		{
			var set = new CompactSet<Identity, IdEqualityComparer>(new[] { 1, 2, 3 }.Select(x => x.ToIdentity()));
			Assert.True(set.Contains(2.ToIdentity()));
			Assert.False(set.Contains(5.ToIdentity()));
			Assert.True(default(CompactSet<Identity, IdEqualityComparer>).IsNull);
		}

		[Fact]
		public void ConcurrentSetAddsOnce()
		{
			var set = default(ConcurrentSet<int>);
			Assert.True(set.TryAdd(1));
			Assert.False(set.TryAdd(1));
			Assert.True(set.TryAdd(2));
			Assert.True(set.TryRemove(1));
			Assert.Equal(new[] { 2 }, set.ToArray());
		}

		[Fact]
		public void CircularBufferOverwritesTheOldest()
		{
			var b = new FixedSizeCircularBuffer<int>(3);
			foreach (var x in new[] { 1, 2, 3, 4 }) b.Enqueue(x);
			Assert.Equal(new[] { 2, 3, 4 }, b);
			Assert.Equal(2, b.Dequeue());
			Assert.Equal(3, b[0]);
			Assert.Equal(new[] { 3, 4 }, b.GetUnordered().ToArray().OrderBy(x => x));
			b.Clear();
			Assert.Throws<InvalidOperationException>(() => b.Dequeue());
		}

		[Fact]
		public void GetUnorderedReadsTheHeldSlots()
		{
			var b = new FixedSizeCircularBuffer<int>(4);
			foreach (var x in new[] { 1, 2, 3 }) b.Enqueue(x);
			b.Dequeue();
			Assert.Equal(new[] { 2, 3 }, b.GetUnordered().ToArray());
		}

		[Fact]
		public void EnumerableExPairsAndSplits()
		{
			var xs = new[] { 1, 2, 3 };
			Assert.Equal(new[] { (1, 2), (2, 3) }, xs.Adjacent2());
			Assert.Equal(new[] { (0, 1), (1, 2), (2, 3) }, xs.Adjacent2First());
			Assert.Equal(new[] { (2, 3), (3, 0) }, xs.Skip(1).Adjacent2Last());
			var (a, b) = xs.SelectToArray(x => x * 2, x => x.ToString());
			Assert.Equal(new[] { 2, 4, 6 }, a);
			Assert.Equal(new[] { "1", "2", "3" }, b);
		}
	}
}
