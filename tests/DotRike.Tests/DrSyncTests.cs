using System;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;
using GeneratedCommon.Repository;
using GeneratedCommon.Serialization;
using GeneratedCommon.Serialization.Json;
using WelneLio.Inventories;
using Xunit;

namespace DotRike.Tests
{
	public class DrSyncTests
	{
		static string S(object x) => JsonSerializerFactory.Instance.SerializeToString(x);

		[Fact]
		public void DifferencesApplyAtOnceAndAnnounceWhenDisposed()
		{
			var sync = new SyncRepository();
			var gold = new List<int>();
			sync.Gold.ItemChanged().Subscribe(gold.Add);
			var pending = sync.ChangeSyncDifferenceItem(new SyncDifferenceItem("Gold", InventoryItemChangedArg.Update(500)));
			Assert.Equal(500, sync.Gold.Item);
			Assert.Empty(gold);
			foreach (var p in pending) p.Dispose();
			Assert.Equal(new[] { 500 }, gold);
			// The sequence form is lazy and names the property it does not know.
			var diffs = sync.ChangeSyncDifferenceItem(new[] { new SyncDifferenceItem("Medal", InventoryItemChangedArg.Update(3)), new SyncDifferenceItem("Nope", null) });
			Assert.Equal(0, sync.Medal.Item);
			Assert.Equal("Nope property is not found.", Assert.Throws<ArgumentException>(() => diffs.ToList()).Message);
			Assert.Equal(3, sync.Medal.Item);
		}

		[Fact]
		public void ChangeImmediateAppliesAndAnnouncesInOrder()
		{
			var sync = new SyncRepository();
			var seen = new List<string>();
			sync.BaggageItems.Changed.Subscribe(a => seen.Add(a.Action + ":" + a.Item.ItemMasterId));
			sync.ChangeImmediate(
				new SyncDifferenceItem("BaggageItems", new IInventoryItemChangedArg<Item>[] { InventoryItemChangedArg.Add(new Item(1, 2)), InventoryItemChangedArg.Add(new Item(2, 3, 4)) }),
				new SyncDifferenceItem("BaggageItems", InventoryItemChangedArg.Remove<Item>(1.ToIdentity())));
			Assert.Equal(new[] { "Add:2", "Add:3", "Remove:2" }, seen);
			Assert.Equal(4, sync.BaggageItems.Items.Single().Value);
		}

		[Fact]
		public void ResetFromASyncResultRoundTripsThroughToSyncResult()
		{
			var result = new SyncResult(gold: 120, medal: 5, latestSelectedCharacterId: 2, unlockedCharacterIds: new[] { new Id(1), new Id(2) },
				baggageItems: new[] { new Item(7, 1, 2, new BonusAbility(1, new Ability(AbilityType.SlimeKiller, 3))) },
				dungeonRecords: new[] { new ActionRecordDungeon(1, 2, true, failCount: 1) },
				favoriteMonsters: new[] { new FavoriteMonster(1) }, openedDailyGiftDateTime: new DateTimeOffset(2024, 5, 1, 9, 0, 0, TimeSpan.FromHours(9)));
			var sync = new SyncRepository();
			var announced = 0;
			sync.Gold.ItemChanged().Subscribe(_ => announced += sync.UnlockedCharacterIds.Items.Count());
			sync.Reset(result);
			Assert.Equal(2, announced); // announced once every property holds its new value
			var back = sync.ToSyncResult();
			Assert.Equal((120, 5, 2), (back.Gold, back.Medal, back.LatestSelectedCharacterId));
			Assert.Equal(result.OpenedDailyGiftDateTime, back.OpenedDailyGiftDateTime);
			Assert.Equal(S(result.BaggageItems) + S(result.DungeonRecords) + S(result.FavoriteMonsters) + S(result.UnlockedCharacterIds),
				S(back.BaggageItems) + S(back.DungeonRecords) + S(back.FavoriteMonsters) + S(back.UnlockedCharacterIds));
			Assert.Empty(back.StorehouseItems); // what the result left out reads back empty
		}
	}
}
