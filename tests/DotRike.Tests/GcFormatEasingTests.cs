using System;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;
using GeneratedCommon.CommonTypes;
using GeneratedCommon.Perf.Serialization;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;
using WelneLio.Timeline;
using Xunit;
using Bag = DotRike.Tests.Gc5CommonTypesTests.Bag;
using static DotRike.Tests.Gc5CommonTypesTests;

namespace DotRike.Tests
{
	public class GcFormatEasingTests
	{
		[Fact]
		public void BoundPerfMapSeesAWholeMapChangeAsResetAndACarriedRemoval()
		{
			var (src, dst) = (new Bag(), new Bag());
			src.Put(1, 10);
			src.Put(2, 20);
			var inventory = new HierarchicalInventory<Bag, IdValue<Bag>>(new Indexes(0), dst, b => b.Items, 2);
			var seen = new List<(InventoryItemChangedAction, int)>(); // a reset's item count, else the id
			using (inventory.Changed.Subscribe(x => seen.Add((x.Action, x.Action == InventoryItemChangedAction.Reset ? x.AllItems.Count() : x.Id.AsInt()))))
			{
				Carry(src, dst, new Indexes(0)); // the whole map
				src.Items.Remove(2);
				Carry(src, dst, new Indexes(0, 2)); // one removed entry
			}
			Assert.Equal(new[] { (InventoryItemChangedAction.Reset, 2), (InventoryItemChangedAction.Remove, 2) }, seen);
			Assert.Equal(new[] { new Identity(1) }, inventory.Keys);
		}

		[Fact]
		public void SampleFormatRoundTripsAnItemMasterWithEnumBoolAndNullFields()
		{
			var f = new SampleSerializerFactory();
			var item = new ItemMaster(id: 5, name: "剣", type: ItemCategoryType.Shield, isDisableSaleInternal: true, cannotLoseInternal: false, imageId: 9);
			var back = f.Deserialize<ItemMaster>(f.SerializeToBytes(item));
			Assert.Equal((5, "剣", ItemCategoryType.Shield, true, false, 9), (back.Id, back.Name, back.Type, back.IsDisableSaleInternal, back.CannotLoseInternal, back.ImageId));
			Assert.Equal((null, null, null, null, null), (back.Description, back.OrderInternal, back.Skill, back.Abilities, back.Memo));
		}

		[Fact]
		public void BounceElasticAndOneStepFollowTheirModes()
		{
			Assert.Equal(0.0273f, new BounceEase(EasingMode.EaseIn).Ease(0.25f), 3);
			Assert.Equal(0.9727f, new BounceEase(EasingMode.EaseOut).Ease(0.75f), 3);
			Assert.Equal(-0.0156f, new ElasticEase(EasingMode.EaseIn).Ease(0.5f), 3);
			Assert.Equal(1.0156f, new ElasticEase(EasingMode.EaseOut).Ease(0.5f), 3);
			foreach (var mode in new[] { EasingMode.EaseIn, EasingMode.EaseOut, EasingMode.EaseInOut })
			{
				var step = new Steps(1) { Mode = mode };
				Assert.Equal((0f, 1f), (step.Ease(0), step.Ease(1)));
			}
		}
	}
}
