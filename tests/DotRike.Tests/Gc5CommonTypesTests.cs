using System;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon.CommonTypes;
using GeneratedCommon.CommonTypes.Resources;
using GeneratedCommon.Drama;
using GeneratedCommon.Drama.Perf;
using GeneratedCommon.Perf.Serialization;
using GeneratedCommon.Serialization;
using GeneratedCommon.Serialization.Json;
using WelneLio.Inventories;
using Xunit;
using PerfFactory = GeneratedCommon.Serialization.PerfInterop.SerializerFactory;

namespace DotRike.Tests
{
	public class Gc5CommonTypesTests
	{
		public static IEnumerable<object[]> Factories() => new[] { new object[] { JsonSerializerFactory.Instance }, new object[] { PerfFactory.Instance } };

		[Theory]
		[MemberData(nameof(Factories))]
		public void RecordsOfCommonTypesRoundTrip(ISerializerFactory factory)
		{
			T Trip<T>(T x) => factory.Deserialize<T>(factory.SerializeToBytes(x));
			var links = new ResourceContainer(new DateTimeOffset(2024, 1, 2, 3, 4, 5, TimeSpan.Zero), "http://x/", new[] { new ResourceLink("v1", "h", "a.bin", 12, "bin") });
			var back = Trip(links);
			Assert.Equal((links.UpdateTime, "http://x/"), (back.UpdateTime, back.RootUrl));
			var l = back.ResourceLinks.Single();
			Assert.Equal(("v1", "h", "a.bin", 12, "bin"), (l.Version, l.Hash, l.Url, l.ContentLength, l.ContentType));
			Assert.Equal(new TimeValueCondition(new Millisecond(1500), Comparison.Less), Trip(new TimeValueCondition(new Millisecond(1500), Comparison.Less)));
			Assert.Equal(0.25, Trip(new RatioValueCondition(new Ratio(0.25), Comparison.Equal)).Value.Value);
			Assert.Equal(new Date(2024, 2, 29), Trip(new Date(2024, 2, 29)));
			var idValue = Trip(new IdValue<Bag>(7, 70));
			Assert.Equal((7, 70), (idValue.Id.Value, idValue.Value));
		}

		[Fact]
		public void ConditionsCompareTheThresholdAgainstTheValue()
		{
			var c = new IntValueCondition(5, Comparison.Less); // 5 < other
			Assert.True(c.Evaluate(7));
			Assert.False(c.Evaluate(5));
			Assert.True(new TimeValueCondition(new Millisecond(2000), Comparison.Equal).Evaluate(new Second(2)));
			Assert.True(new TimeValueCondition(new Millisecond(2000), Comparison.GreaterOrEqual).Evaluate(TimeSpan.FromSeconds(1)));
			Assert.True(new RatioValueCondition(new Ratio(0.25), Comparison.Equal).Evaluate(30, 120));
			Assert.False(new DoubleValueCondition(1, Comparison.NotEqual).Evaluate(1));
			Assert.Throws<ArgumentOutOfRangeException>(() => new LongValueCondition(1, default).Evaluate(1));
		}

		[Fact]
		public void TypedValuesKeepTheirRules()
		{
			var bits = BitArray32.Filled(3);
			bits.Flip(1);
			bits[4] = true;
			Assert.Equal(new[] { true, false, true, false, true }, bits.Take(5).ToArray());
			Assert.Equal(-1L, BitArray64.Filled(64).Value);
			Assert.Equal(64, ByteAngle.FromVector(-1, 0).Value); // a quarter turn from +Y toward -X
			var up = ByteAngle.FromVector(0, 1).DirectionVector;
			Assert.Equal((0f, 1f), (up.X, up.Y));
			Assert.Equal(-90f, ((Degree)(ShortAngle)new Degree(270)).Value, 2);
			Assert.False(new Date(2023, 2, 29).IsValid());
			Assert.True(new Date(2024, 2, 28).AddDays(2) == new Date(2024, 3, 1));
			Assert.True(new Date(2023, 12, 31) < new Date(2024, 1, 1));
		}

		[Fact]
		public void DramaEnumsTravelAsIntsAndNoEffectFlipsNothing()
		{
			var f = new Formatter(16);
			var (anim, align, fx) = (ActorAnimation.Slide, PortraitAlignment.Center, SpriteEffects.FlipVertically);
			f.Write(ref anim); f.Write(ref align); f.Write(ref fx);
			using var memory = f.GetMemory();
			var p = new Parser(memory.Memory.Span);
			(anim, align, fx) = (default, default, default);
			Assert.True(p.Read(ref anim) && p.Read(ref align) && p.Read(ref fx));
			Assert.Equal((ActorAnimation.Slide, PortraitAlignment.Center), (anim, align));
			SpriteEffects? read = fx, none = null;
			Assert.Equal((true, false, false), (read.IsFlipVertically(), read.IsFlipHorizontally(), none.IsFlipVertically()));
		}

		[Fact]
		public void IdGeneratorsCountFromTheirStart()
		{
			var g = new IncrementalIdentityGenerator<Bag>();
			Assert.Equal(new[] { 1, 2 }, new[] { g.Generate().Value, g.Generate().Value });
			var masked = new IndexesIdentityGenerator(16383);
			Assert.Equal(new[] { 16383, 0 }, new[] { masked.Generate(), masked.Generate() });
			IIdentityGenerator boxed = new IncrementalLongIdentityGenerator(5);
			Assert.Equal(new Identity(5L), boxed.Generate());
		}

		// [0.k] is Items[k].
		public class Bag : HierarchicalBindableBase<Bag>
		{
			public Map<int, IdValue<Bag>> Items = new Map<int, IdValue<Bag>>();
			public void Put(int k, int v) { Items[k] = new IdValue<Bag>(k, v); Change(0, k); }
			protected override void WriteImpl(Indexes i, ref Formatter f) { var (_, rest) = i; MapSerializeExetnsions.WriteMap<IdValue<Bag>, IdValue<Bag>.Shapes>(ref f, ref Items, rest); }
			protected override void ReadImpl(Indexes i, ref Parser p) { var (_, rest) = i; MapSerializeExetnsions.ReadMap<IdValue<Bag>, IdValue<Bag>.Shapes>(ref p, ref Items, rest); }
		}

		internal static void Carry(Bag src, Bag dst, params Indexes[] changes)
		{
			var f = new Formatter(16);
			src.Write(changes, ref f);
			using var memory = f.GetMemory();
			var p = new Parser(memory.Memory.Span);
			dst.Read(ref p);
		}

		[Fact]
		public void MapPatchedAtOneEntryIsSeenByTheInventory()
		{
			var src = new Bag();
			src.Put(1, 10);
			var dst = new Bag();
			Carry(src, dst, Indexes.Empty);
			var inventory = new HierarchicalInventory<Bag, IdValue<Bag>>(new Indexes(0), dst, b => b.Items, 2);
			var seen = new List<IInventoryItemChangedArg<IdValue<Bag>>>();
			using (inventory.Changed.Subscribe(seen.Add))
			{
				src.Put(3, 30);
				Carry(src, dst, new Indexes(0, 3));
			}
			Assert.Equal((InventoryItemChangedAction.Update, 30), (seen.Single().Action, seen.Single().Item.Value));
			Assert.Equal(new[] { new Identity(1), new Identity(3) }, inventory.Keys.OrderBy(x => x.AsInt()));
			Assert.Equal(10, inventory.GetItem(new Identity(1)).Value);
			Assert.False(inventory.TryGetItem(new Identity(2), out _));
		}

		[Fact]
		public void MapReadsNullsAsRemovalsAndWholeMapsInThePerfForm()
		{
			var f = new Formatter(16);
			f.WriteNull();
			var map = new Map<int, int> { [4] = 1 };
			Map<int, int> none = null;
			new Map<int, int>.Shapes().Write(ref f, ref map);
			new Map<int, int>.Shapes().Write(ref f, ref none);
			using var memory = f.GetMemory();
			var p = new Parser(memory.Memory.Span);
			var patched = new Map<int, IdValue<Bag>> { [4] = default };
			Assert.True(MapSerializeExetnsions.ReadMap<IdValue<Bag>, IdValue<Bag>.Shapes>(ref p, ref patched, new Indexes(4)));
			Assert.Empty(patched); // a null at an indexed position removes the key
			Map<int, int> read = null, nulled = new Map<int, int>();
			Assert.True(new Map<int, int>.Shapes().Read(ref p, ref read) && new Map<int, int>.Shapes().Read(ref p, ref nulled));
			Assert.Equal((1, 1), (read.Count, read[4]));
			Assert.Null(nulled);
		}
	}
}
