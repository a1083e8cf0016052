using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using BrateVo.DotRike;
using BrateVo.DotRike.Game;
using GameServer;
using GeneratedCommon.Api;
using GeneratedCommon.Serialization;
using GeneratedCommon.Serialization.Json;
using UnityEngine;
using WelneLio.Inventories;
using WelneLio.Storage;
using Xunit;

namespace DotRike.Tests
{
	// More jobs of part 010 through a GameModel built as MainScene builds it (settings, PlayerPrefs storages, server masters).
	[Collection("Application")]
	public class Game2Tests : IDisposable
	{
		static readonly JsonElement Settings = JsonDocument.Parse(File.ReadAllText(Path.Combine(DrMasterTests.Data, "Settings", "AppSettings.json"))).RootElement;
		static readonly Lazy<StandInServer> Server = new(() => DrMasterTests.Server(DrMasterTests.Data));
		readonly string _prefs = PlayerPrefs.FilePath;
		public Game2Tests() => PlayerPrefs.FilePath = Path.Combine(Directory.CreateTempSubdirectory().FullName, "prefs.json");
		public void Dispose() => PlayerPrefs.FilePath = _prefs;

		static async Task<GameModel> Start()
		{
			string S(string name) => Settings.GetProperty(name).GetString();
			var game = new GameModel(new PlayerPrefsStorage(S("cached_storage")), new PlayerPrefsStorage(S("uncached_storage")), JsonSerializerFactory.Instance, S("save_key"));
			await game.LoadMastersAsync(new HttpApiClient(Server.Value.Url, JsonSerializerFactory.Instance), JsonSerializerFactory.Instance, default);
			game.LoadSyncResult();
			return game;
		}

		[Fact]
		public void ItemsComeHomeMoveAndSellWithinTheGoldCap() => GameModelTests.OnEngine(async () =>
		{
			var items = (await Start()).ItemModel;
			items.AddGold(999_999_990);
			items.AddGold(20);
			Assert.Equal(999_999_999, items.Gold.Item);
			items.AddGold(-1_000_000_000);
			Assert.Equal(0, items.Gold.Item);
			// What came home replaces the bag, numbered after the held ids; the sword worn in the dungeon stays on.
			items.AddBaggageItem(2, 0);
			items.MovePlayerBaggageFromDungeonToHome(new[] { 7 }, new[] { new Item(7, 1, 2), new Item(8, 2, 0) });
			Assert.Equal(new[] { (2, 1), (3, 2) }, items.BaggageItems.Items.Select(x => (x.Id, x.ItemMasterId)));
			Assert.Equal(2, items.EquippedWeapon.Id);
			Assert.True(items.MoveToStorehouse(3));
			Assert.Equal((30, 3), (items.StorehouseCapacity, items.StorehouseItems.Items.Single().Id));
			// Selling takes the items from both stores and off the body: the sword +2 for 120, the bread for 10.
			items.SellItem(2, 3);
			Assert.Equal((130, 0, 0), (items.Gold.Item, items.BaggageItems.Items.Count() + items.StorehouseItems.Items.Count(), items.EquippedItems.Count()));
		});

		[Fact]
		public void CharactersUnlockAndReadMarksAreKept() => GameModelTests.OnEngine(async () =>
		{
			var game = await Start();
			var characters = game.CharacterModel;
			Assert.Equal((false, 1, null, 24), (characters.IsUnlocked(2), characters.LatestSelectedCharacterId, characters.GetNewCharacterId(), characters.GetBaggageCapacity(2)));
			characters.UnlockCharacter(2);
			characters.SetLatestSelectedCharacterId(2);
			Assert.Equal(2, characters.GetNewCharacterId()); // new until the unlocks are taken as seen
			characters.UpdateUnlockedCharacterIds();
			Assert.Null(characters.GetNewCharacterId());
			game.ReadDramaModel.SetDramaAsRead(DramaCategory.Help, 1, 2);
			game.ReadTipsModel.SetTipsAsRead(1, 2);

			var again = await Start();
			Assert.Equal((true, 2), (again.CharacterModel.IsUnlocked(2), again.CharacterModel.LatestSelectedCharacterId));
			var drama = again.ReadDramaModel;
			Assert.Equal((false, false, true), (drama.IsUnread(DramaCategory.Help, 1, null), drama.IsUnread(DramaCategory.Help, 1, 2), drama.IsUnread(DramaCategory.Help, 1, 1)));
			Assert.Equal((false, true), (again.ReadTipsModel.IsUnread(1, 2), again.ReadTipsModel.IsUnread(2, 2)));
			drama.ClearReadDramas();
			again.ReadTipsModel.ClearReadTips();
			Assert.True(drama.IsUnread(DramaCategory.Help, 1, null) && again.ReadTipsModel.IsUnread(1, 2));
		});
			[Fact]
		public void RankingDropOutsAndClearingDeleteTheirReplaysWhileDebugDeleteKeepsPlayerPrefs() => GameModelTests.OnEngine(async () =>
		{
			var game = await Start();
			var dungeons = game.DungeonModel;
			var results = Enumerable.Range(1, 11).Select(i => GameModelTests.Result(game, i)).ToArray();
			bool Replayed(AdventureResult r) => dungeons.DungeonReplayStorage.Read(r.ReplayDataFileNamePrefix) != null;
			foreach (var r in results)
			{
				dungeons.DungeonReplayStorage.Save(r.ReplayDataFileNamePrefix, new DungeonReplayData(1, new byte[] { 1 }));
				dungeons.AddAdventureResult(DungeonResultType.GameOver, r);
			}
			// The eleventh result pushes the lowest score out of the top ten, and its replay with it.
			Assert.Equal(Enumerable.Range(2, 10).Reverse(), dungeons.RankingStorage.Ranking[1].Select(x => x.Score));
			Assert.Equal(results.Skip(1), results.Where(Replayed));
			dungeons.ClearScoreRankings();
			Assert.Empty(dungeons.RankingStorage.Ranking);
			Assert.DoesNotContain(results, Replayed);
			// PlayerPrefs keys cannot be listed, so deleting a whole PlayerPrefs storage keeps the save data.
			game.ItemModel.AddGold(5);
			game.DebugDeleteAllStorage();
			Assert.Equal(5, (await Start()).ItemModel.Gold.Item);
		});

		// Writes what an interrupted run leaves behind, with the storage's own file name, serializer and key.
		sealed class InterruptionWriter(GameModel game) : SaveDataStorage<PackedInterruptionData>(game.CachedStorage, game.Serializer, game.AesKey, false)
		{
			public void Write(PackedInterruptionData data) => SaveStorage("PackedInterruptionData.dat1", data);
		}

		[Fact]
		public void ItemsAreRescuedFromAnInterruptedRun() => GameModelTests.OnEngine(async () =>
		{
			var game = await Start();
			Assert.False(game.DungeonModel.RescueItemsFromDungeonInterruptionData());
			// A bread and a cursed sword worn in the dungeon: both come home, the cursed sword unworn.
			var player = new PlayerInterruptionData(items: new[] { new ItemInterruptionData(new Item(3, 1)), new ItemInterruptionData(new Item(4, 2, isCursed: true)) }, equipmentItemIds: new[] { 4 });
			new InterruptionWriter(game).Write(new PackedInterruptionData(new DungeonInterruptionData(dungeonId: 1, playerInterruptionData: player)));
			Assert.True(game.DungeonModel.RescueItemsFromDungeonInterruptionData());
			Assert.Equal(new[] { 1, 2 }, game.ItemModel.BaggageItems.Items.Select(x => x.ItemMasterId));
			Assert.Empty(game.ItemModel.EquippedItems);
		});

		[Fact]
		public void KillsOfOneNewGalleryInOneBatchCountTogether() => GameModelTests.OnEngine(async () =>
		{
			var gallery = (await Start()).GalleryModel;
			// Slimes (enemy 1) and a golem (enemy 2) both belong to gallery 1, not yet in the book.
			gallery.AddGalleryAchievements(new GalleryAchievement[] { gallery.CreateGalleryAchievementEnemy(1, killedCount: 3), gallery.CreateGalleryAchievementEnemy(2, killedCount: 2), gallery.CreateGalleryAchievementEnemy(1, killedCount: 4) });
			Assert.Equal(9, ((GalleryAchievementEnemy)gallery.GalleryAchievements.GetItem(new Identity(1))).KilledCount);
		});
	}
}
