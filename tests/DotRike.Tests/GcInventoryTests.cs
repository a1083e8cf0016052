using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using WelneLio.ComponentModel.Inventories;
using WelneLio.Inventories;
using Xunit;

namespace DotRike.Tests
{
	public class GcInventoryTests
	{
		public class It : IIdentifiable, IDisposable
		{
			public It(int id, string v) { Id = id.ToIdentity(); V = v; }
			public Identity Id { get; }
			public string V;
			public bool Disposed;
			public void Dispose() => Disposed = true;
		}

		class ById : ISelector<It, It>
		{
			public IComparer<It> Comparer => Comparer<It>.Create((x, y) => x.Id.CompareTo(y.Id));
			public int Compare(It newElement, It existingElement) => newElement.Id.CompareTo(existingElement.Id);
			public int Compare(Identity id, It existingElement) => id.CompareTo(existingElement.Id);
			public It Select(It source, It oldInstance = null) => source;
		}

		static DictionaryInventory<It> Inv(params int[] ids)
		{
			var inv = new DictionaryInventory<It>(false);
			inv.Reset(ids.Select(i => new It(i, ((char)('a' + i)).ToString())));
			return inv;
		}

		static int[] Ids(IEnumerable<It> items) => items.Select(x => x.Id.AsInt()).ToArray();

		[Fact]
		public void DictionaryInventoryAppliesAndPublishesChanges()
		{
			var inv = Inv();
			var log = new List<IInventoryItemChangedArg<It>>();
			inv.Changed.Subscribe(log.Add);
			inv.Add(new It(1, "a"));
			Assert.True(inv.Add(new It(1, "dup")).IsNull);
			inv.Update(new It(1, "b"));
			inv.Update(new It(2, "c"));
			inv.Remove(1.ToIdentity());
			inv.Reset(new[] { new It(2, "c2"), new It(3, "d") });
			var deferred = inv.Add(new It(4, "e"), deferred: true);
			Assert.Equal(5, log.Count);
			deferred.Dispose();
			Assert.Equal(new[] { "Add", "Update", "Add", "Remove", "Reset", "Add" }, log.Select(a => a.Action.ToString()));
			Assert.Equal("a", log[1].OldItems.Single().V);
			Assert.Equal("b", log[3].Item.V);
			Assert.Equal(new[] { 3 }, Ids(log[4].NewItems));
			Assert.Equal(new[] { 2, 3, 4 }, Ids(inv.Items).OrderBy(x => x));
		}

		[Fact]
		public void FilteredMappedAndLimitedViewsFollowTheSource()
		{
			var inv = Inv(1, 2, 3, 4);
			var even = inv.Where(x => x.Id.AsInt() % 2 == 0);
			var mapped = inv.Select(x => new It(x.Id.AsInt(), x.V.ToUpper()));
			var limited = inv.Limit(2, new LimitOption<It>(0, Comparer<It>.Create((a, b) => b.Id.CompareTo(a.Id)), x => true));
			Assert.Equal(new[] { 2, 4 }, Ids(even.Items).OrderBy(x => x));
			Assert.False(even.TryGetItem(1.ToIdentity(), out _));
			Assert.Equal("D", mapped.GetItem(3.ToIdentity()).V);
			Assert.Equal(new[] { 3, 4 }, Ids(limited.Items).OrderBy(x => x));
			inv.Add(new It(9, "j"));
			Assert.DoesNotContain(9, Ids(limited.Items));
			limited.Flush();
			Assert.Equal(new[] { 4, 9 }, Ids(limited.Items).OrderBy(x => x));
		}

		[Fact]
		public void MappedUpdateKeepsTheOldItem()
		{
			var inv = Inv(3);
			IInventoryItemChangedArg<It> last = null;
			inv.Select(x => new It(x.Id.AsInt(), x.V.ToUpper())).Changed.Subscribe(a => last = a);
			inv.Update(new It(3, "z"));
			Assert.Equal("Z", last.Item.V);
			Assert.Equal("D", last.OldItems.Single().V);
			var source = new Subject<IInventoryItemChangedArg<It>>();
			new IdOnly { Changed = source }.Select(x => x).Changed.Subscribe(a => last = a);
			source.OnNext(InventoryItemChangedArg.Remove<It>(3.ToIdentity()));
			Assert.Equal(3.ToIdentity(), last.Id);
		}

		/// <summary>A source that sends a Remove by id only.</summary>
		class IdOnly : INotifyItemChangedInventory<It>
		{
			public IObservable<IInventoryItemChangedArg<It>> Changed { get; set; }
			public IEnumerable<It> Items => null;
			public IEnumerable<Identity> Keys => null;
			public It GetItem(Identity id) => null;
			public bool TryGetItem(Identity id, out It item) => (item = null) != null;
			public IEnumerable<It> GetItems(int sortType) => null;
		}

		[Fact]
		public void ItemHoldersFollowTheirItem()
		{
			var inv = Inv(1, 2, 3);
			var h = inv.GetItemHolder(2.ToIdentity());
			var seen = new List<string>();
			h.Changed.Subscribe(a => seen.Add(a.Action + ":" + a.Item?.V));
			inv.Update(new It(2, "x"));
			inv.Update(new It(3, "y"));
			inv.Remove(2.ToIdentity());
			Assert.Equal(new[] { "Update:x", "Remove:x" }, seen);
			Assert.Null(h.Item);
			var first = inv.GetItemHolder(x => x.Id.AsInt() != 2);
			seen.Clear();
			first.Changed.Subscribe(a => seen.Add(a.Action + ":" + a.Item?.V));
			inv.Update(new It(3, "z"));
			inv.Remove(1.ToIdentity());
			Assert.Equal(new[] { "Remove:b" }, seen);
			var gold = new ItemHolder<int>(false);
			var values = new List<int>();
			gold.ItemChanged().Subscribe(values.Add);
			var pending = gold.Reset(5, true);
			Assert.Empty(values);
			pending.Dispose();
			gold.SetUpdateChecker(EqualityComparer<int>.Default);
			Assert.True(gold.Reset(5, false).IsNull);
			gold.Update(7);
			Assert.Equal(new[] { 5, 7 }, values);
			Assert.Equal(7, gold.Item);
		}

		[Fact]
		public void IndexedHolderUsesItsOwnCopyOfTheHolders()
		{
			var inv = Inv(1, 3);
			var holders = new List<InventoryItemHolder<It>>(inv.GetItemHolders(new List<int> { 1, 3 }));
			var cursor = new InventoryIndexedItemHolder<It>(holders, 3.ToIdentity());
			holders.Clear();
			var got = new List<string>();
			cursor.Changed.Subscribe(a => got.Add(a.Item.V));
			inv.Update(new It(3, "y"));
			cursor.MoveNext();
			Assert.Equal(new[] { "y", "b" }, got);
		}

		[Fact]
		public void ChangeStreamsReportAddsRemovesUpdatesAndCounts()
		{
			var inv = Inv();
			var added = new List<int>();
			var removed = new List<int>();
			var updated = new List<string>();
			var counts = 0;
			inv.ItemAdded().Subscribe(x => added.Add(x.Id.AsInt()));
			inv.ItemRemoved().Subscribe(x => removed.Add(x.Id.AsInt()));
			inv.ItemUpdated().Subscribe(x => updated.Add(x.V));
			inv.CountChanged().Subscribe(_ => counts++);
			inv.Add(new It(1, "a"));
			inv.Update(new It(1, "a2"));
			inv.Remove(1.ToIdentity());
			inv.Reset(new[] { new It(2, "b"), new It(3, "c") });
			inv.Clear();
			Assert.Equal(new[] { 1, 2, 3 }, added);
			Assert.Equal(new[] { 1, 2, 3 }, removed.OrderBy(x => x));
			Assert.Equal(new[] { "a", "a2", "b", "c" }, updated);
			Assert.Equal(4, counts);
		}

		[Fact]
		public void IdentityComparesByBoxedValue()
		{
			Assert.Equal(5.ToIdentity(), new Identity(5));
			Assert.NotEqual(5.ToIdentity(), 5L.ToIdentity());
			Assert.Equal(((short)5).ToIdentity(), 5.ToIdentity());
			Assert.True(3.ToIdentity().CompareTo(5) < 0);
			Assert.Equal(-1, uint.MaxValue.ToIdentity().AsInt());
			Assert.False(((int?)null).ToIdentity().HasValue);
			Assert.Null(((Identity?)null).AsInt());
			Assert.Throws<InvalidCastException>(() => 5L.ToIdentity().AsInt());
		}

		[Fact]
		public void BinderKeepsASortedCappedListInStep()
		{
			var inv = Inv(3, 1);
			var list = new List<It>();
			using (list.Bind(inv, ObservableBinder.Create<It>(new ById(), max: 3)))
			{
				Assert.Equal(new[] { 1, 3 }, Ids(list));
				inv.Add(new It(2, "x"));
				inv.Add(new It(4, "y"));
				Assert.Equal(new[] { 1, 2, 3 }, Ids(list));
				inv.Update(new It(2, "x2"));
				Assert.Equal("x2", list[1].V);
				inv.Remove(1.ToIdentity());
				Assert.Equal(new[] { 2, 3 }, Ids(list));
			}
		}

		[Fact]
		public void OrderedBindWithoutComparerUsesIdOrder()
		{
			var inv = Inv(1);
			var a = new List<It>();
			var b = new List<It>();
			inv.Bind(inv.Items, a);
			inv.Bind<It, It>(b, (s, _) => s);
			inv.Add(new It(3, "d"));
			inv.Add(new It(2, "c"));
			Assert.Equal(new[] { 3, 2, 1 }, Ids(a));
			Assert.Equal(new[] { 3, 2, 1 }, Ids(b));
			inv.Remove(3.ToIdentity());
			Assert.Equal(new[] { 2, 1 }, Ids(b));
		}

		[Fact]
		public void ResetOfABoundInventoryRebuildsTheList()
		{
			var inv = Inv(1, 2);
			var list = new List<It>();
			var binder = ObservableBinder.CreateWithDispose(new ById());
			using (list.Bind(inv, binder))
			{
				var old = list.ToArray();
				inv.Reset(new[] { new It(6, "g"), new It(5, "f") });
				Assert.Equal(new[] { 5, 6 }, Ids(list));
				Assert.All(old, x => Assert.True(x.Disposed));
				inv.Clear();
				Assert.Empty(list);
				var ordered = new List<It>();
				inv.Add(new It(7, "h"));
				inv.Bind(ordered);
				inv.Reset(new[] { new It(8, "i") });
				Assert.Empty(ordered);
			}
		}
	}
}
