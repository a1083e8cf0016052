using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using WelneLio;
using WelneLio.Collections;
using WelneLio.Common;
using WelneLio.Numerics;
using Xunit;

namespace DotRike.Tests
{
	public class WlUtilityTests
	{
		class Item { public string Name; }

		[Fact]
		public void EachEnterCancelsThePreviousHolder()
		{
			var block = new CooperativeExclusiveBlock();
			var first = block.Enter(CancellationToken.None);
			var second = block.Enter(CancellationToken.None);
			Assert.True(first.Ct.IsCancellationRequested);
			Assert.False(second.Ct.IsCancellationRequested);
			first.Disposable.Dispose();
			block.Enter(CancellationToken.None);
			Assert.True(second.Ct.IsCancellationRequested);
		}

		[Fact]
		public void RangeViewsCountAndIndexAsTheyEnumerate()
		{
			var source = new ObservableCollection<int>(Enumerable.Range(1, 10));
			var range = new ObservableRangeCollection<int>(source, 8, 5);
			Assert.Equal(new[] { 9, 10 }, range.Select(x => x));
			Assert.Equal(2, range.Count);
			int resets = 0;
			range.CollectionChanged += (s, e) => resets++;
			source.Add(11);
			Assert.Equal(1, resets);

			IList<int> expansion = new ObservableExpansionRangeCollection<int>(source, 3);
			Assert.Equal(new[] { 3, 2, 1 }, expansion.Select(x => x));
			Assert.Equal(3, expansion[0]);
			Assert.Equal(1, expansion[2]);
		}

		[Fact]
		public void IndexedListFindsByKeyAfterReset()
		{
			var list = new IndexedList<string>(new List<string> { "a", "bb" }, s => s.Length);
			Assert.Equal("bb", list[2]);
			list.Reset(new[] { "ccc" });
			Assert.Equal(1, list.Count);
			Assert.Equal("ccc", list.GetOrDefault(3));
			Assert.Null(list.GetOrDefault(2));
		}

		[Fact]
		public void DeferredLinkedListStagesChangesUntilFlush()
		{
			var list = new DeferredLinkedList<Item>();
			var a = new Item { Name = "a" };
			list.Add(Node.Create(a));
			list.Add(Node.Create(new Item { Name = "b" }));
			Assert.Empty(list.Items);
			list.Flush();
			Assert.Equal("b,a", string.Join(",", list.Items.Select(x => x.Name)));
			Assert.Same(a, list.Remove(a));
			Assert.True(list.IsDirty);
			Assert.Single(list.Outgoings);
			list.Flush();
			Assert.Equal(1, list.Count);
			Assert.False(list.IsDirty);
		}

		[Fact]
		public void FormatsNumbersAndNestedExceptions()
		{
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			Assert.Equal("1,234,567", 1234567.ToSeparateString());
			var text = new Exception("outer", new InvalidOperationException("inner")).ToStringRecursive();
			Assert.Equal(2, text.Split(Environment.NewLine).Count(l => l.Contains("InvalidOperationException: inner")));
		}

		[Fact]
		public void CounterCountsUpUntilReset()
		{
			var c = new Counter();
			c.CountUp();
			c.CountUp();
			Assert.Equal(2, c.Count);
			c.Reset();
			Assert.Equal(0, c.Count);
		}
	}
}
