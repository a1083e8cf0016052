using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike;
using BrateVo.DotRike.Game;
using GameServer;
using GeneratedCommon.Api;
using GeneratedCommon.Dependency;
using GeneratedCommon.Serialization;
using GeneratedCommon.Serialization.Json;
using TimeServer;
using UnityEngine;
using WelneLio.Inventories;
using WelneLio.Storage;
using Xunit;

namespace DotRike.Tests
{
	// The game's models (part 010), each job through a GameModel built as MainScene builds it: storages, the JSON
	// serializer factory and the save key from game/Resources/Settings/AppSettings.json, masters from the game's server
	// stand-in, then the save data.
	[Collection("Application")]
	public class GameModelTests : IDisposable
	{
		static readonly JsonSerializerFactory Js = JsonSerializerFactory.Instance;
		static readonly JsonElement Settings = JsonDocument.Parse(File.ReadAllText(Path.Combine(DrMasterTests.Data, "Settings", "AppSettings.json"))).RootElement;
		static readonly Lazy<StandInServer> Server = new(() => DrMasterTests.Server(DrMasterTests.Data));


		// PlayerPrefs (the stand-in's file, one per test) holds the cached and uncached storage of each machine.
		readonly string _prefs = PlayerPrefs.FilePath;
		public GameModelTests() => PlayerPrefs.FilePath = Path.Combine(Directory.CreateTempSubdirectory().FullName, "prefs.json");
		public void Dispose() => PlayerPrefs.FilePath = _prefs;

		static int s_disks;
		sealed class Disk
		{
			readonly int _n = Interlocked.Increment(ref s_disks);
			public IStorage Cached => new PlayerPrefsStorage(Settings.GetProperty("cached_storage").GetString() + _n);
			public IStorage Uncached => new PlayerPrefsStorage(Settings.GetProperty("uncached_storage").GetString() + _n);
		}

		static async Task<GameModel> Start(Disk disk, string key = null, ApiClientBase api = null, CancellationToken ct = default)
		{
			var game = new GameModel(disk.Cached, disk.Uncached, Js, key ?? Settings.GetProperty("save_key").GetString());
			await game.LoadMastersAsync(api ?? new HttpApiClient(Server.Value.Url, Js), Js, ct);
			game.LoadSyncResult();
			return game;
		}

		// Runs a test as MainScene runs the game: on the engine's main-thread context, its continuations in the frames
		// driven here, never on the thread pool.
		internal static void OnEngine(Func<Task> test)
		{
			using var _ = new UnityScope();
			var task = test();
			UnityScope.Until(() => task.IsCompleted, 30000);
			task.GetAwaiter().GetResult();
		}

		internal static AdventureResult Result(GameModel game, int score, int gold = 0) => new AdventureResult(dungeonMasterId: 1, characterMasterId: 1, gold: gold,
			completedFloorNumber: 3, score: score, date: DateTimeOffset.Now.AddSeconds(score)).With(game.Masters);

		[Fact]
		public void MastersComeFromTheServerOrTheBundledData() => OnEngine(async () =>
		{
			var disk = new Disk();
			var game = new GameModel(disk.Cached, disk.Uncached, Js, "k");
			var loaded = 0;
			game.LoadMasters.Subscribe(_ => loaded++);
			await game.LoadMastersAsync(new HttpApiClient(Server.Value.Url, Js), Js, CancellationToken.None);
			Assert.Equal(new[] { 1, 2, 3 }, game.Masters.Shops.Select(x => x.Id));
			Assert.NotNull(game.MasterVersion);
			await game.LoadMastersAsync(new DrMasterTests.Files(DrMasterTests.Data), Js, CancellationToken.None);
			Assert.Equal("Meadow", game.Masters.GetDungeon(1).DungeonName);
			Assert.Equal(2, loaded);
		});

		[Fact]
		public void SaveDataIsSavedLoadedAndDeleted() => OnEngine(async () =>
		{
			var disk = new Disk();
			(await Start(disk)).ItemModel.AddGold(30);
			var stored = new StreamReader(disk.Cached.OpenRead("SyncResult.dat1")).ReadToEnd();
			Assert.DoesNotContain("gold", stored);
			var again = await Start(disk);
			Assert.Equal(30, again.ItemModel.Gold.Item);
			again.DeleteSyncResult();
			Assert.Equal(0, (await Start(disk)).ItemModel.Gold.Item);
		});

		[Fact]
		public void OptionsAreStoredAndReadBack() => OnEngine(async () =>
		{
			var disk = new Disk();
			var options = (await Start(disk)).OptionModel;
			var languages = new List<LanguageCode>();
			var guides = new List<bool>();
			options.LanguageCodeChanged.Subscribe(languages.Add);
			options.ShowButtonGuideChanged.Subscribe(guides.Add);
			Assert.Equal((1f, LanguageCode.Ja, true, false), (options.BgmVolume, options.LanguageCode, options.IsShowButtonGuide, options.IsFullScreenHasValue));
			options.BgmVolume = 0.25f;
			options.LanguageCode = LanguageCode.En;
			options.IsFullScreen = true;
			options.IsShowButtonGuide = false;
			options.SaveClientConfig();
			var back = (await Start(disk)).OptionModel;
			// A new subscriber gets the stored (or default) setting at once.
			back.LanguageCodeChanged.Subscribe(languages.Add);
			back.ShowButtonGuideChanged.Subscribe(guides.Add);
			Assert.Equal((0.25f, LanguageCode.En, true, true, false), (back.BgmVolume, back.LanguageCode, back.IsFullScreen, back.IsFullScreenHasValue, back.ScrrenSizeIndexHasValue));
			Assert.Equal(new[] { LanguageCode.Ja, LanguageCode.En, LanguageCode.En }, languages);
			Assert.Equal(new[] { true, false, false }, guides);
			// Saving before any setting is read keeps the stored settings.
			(await Start(disk)).OptionModel.SaveClientConfig();
			Assert.Equal(LanguageCode.En, (await Start(disk)).OptionModel.LanguageCode);
		});

		[Fact]
		public void BuyingAnItemTakesTheGoldAndAddsTheItem() => OnEngine(async () =>
		{
			var game = await Start(new Disk());
			game.ItemModel.AddGold(100);
			Assert.True(game.ShopModel.BuyItem(game.Masters.GetShop(1)));
			Assert.Equal(80, game.ItemModel.Gold.Item);
			Assert.Equal(2, game.ItemModel.BaggageItems.Items.Single().ItemMasterId);
			// A medal product: paid in medals, then the shop item.
			game.ItemModel.AddMedal(5);
			Assert.True(game.ShopModel.BuyItem(game.Masters.GetShop(3)));
			Assert.Equal(0, game.ItemModel.Medal.Item);
			Assert.Equal(new[] { 2, 1 }, game.ItemModel.BaggageItems.Items.Select(x => x.ItemMasterId));
		});

		[Fact]
		public void ADungeonResultUpdatesRecordsAndRanking() => OnEngine(async () =>
		{
			var game = await Start(new Disk());
			Assert.False(game.DungeonModel.IsUnlocked(2));
			Assert.True(game.DungeonModel.AddAdventureResult(DungeonResultType.GameClear, Result(game, 100, gold: 50)));
			game.DungeonModel.AddAdventureResult(DungeonResultType.GameOver, Result(game, 200));
			Assert.Equal((1, 2, 50), (game.DungeonModel.GetAchievedCount(1), game.DungeonModel.GetTotalPlayCount(1), game.ItemModel.Gold.Item));
			Assert.True(game.DungeonModel.GetAchievement(1)[DungeonAchievementType.Clear]);
			Assert.Equal(new[] { 200, 100 }, game.DungeonModel.RankingStorage.Ranking[1].Select(x => x.Score));
			// The clear meets the unlock conditions of the second dungeon and the expedition.
			Assert.True(game.DungeonModel.IsUnlocked(2) && game.ExpeditionModel.IsUnlocked(1));
		});

		[Fact]
		public void AnExpeditionDrawsItsRewards() => OnEngine(async () =>
		{
			var game = await Start(new Disk());
			var now = DateTimeOffset.Now;
			game.ExpeditionModel.AddExpeditionTicket(3);
			var result = game.ExpeditionModel.ExecExpedition(1, now);
			Assert.Equal(3, result.Rewards.Length);
			Assert.All(result.Rewards, x => Assert.Contains(x.Item.ItemMasterId, new[] { 1, 2 }));
			Assert.Equal(result.Rewards.Select(x => x.Item.Id), game.ItemModel.StorehouseItems.Items.Select(x => x.Id));
			Assert.Equal((0, 3), (game.ExpeditionModel.ExpeditionTickets.Item, game.ExpeditionModel.GetExpeditionExecCount(1, now)));
		});

		[Fact]
		public void ABackupRestores() => OnEngine(async () =>
		{
			var game = await Start(new Disk());
			var result = Result(game, 100, gold: 70);
			game.DungeonModel.AddAdventureResult(DungeonResultType.GameClear, result);
			game.DungeonModel.DungeonReplayStorage.Save(result.ReplayDataFileNamePrefix, new DungeonReplayData(1, new byte[] { 7, 8 }));
			var bytes = game.BackupModel.Serialize(game.BackupModel.GetBackup());

			var disk = new Disk();
			var other = await Start(disk);
			other.BackupModel.ResetFromBackup(other.BackupModel.Deserialize(bytes));
			var restarted = await Start(disk);
			Assert.Equal((70, 1), (restarted.ItemModel.Gold.Item, restarted.DungeonModel.GetAchievedCount(1)));
			Assert.Equal(100, restarted.DungeonModel.GetBestAdventureResult(1).Score);
			Assert.Equal(new byte[] { 7, 8 }, restarted.DungeonModel.DungeonReplayStorage.Read(result.ReplayDataFileNamePrefix).Data);
		});

		[Fact]
		public void GiftsAreGivenOnceTheDailyOneOncePerDay() => OnEngine(async () =>
		{
			var game = await Start(new Disk());
			using var time = new SntpStandIn("127.0.0.1:0").Start();
			TimeService.NtpServers = new[] { time.Address };
			Assert.True(game.HomeModel.TryGetDailyGift(out var gift, out var now));
			Assert.InRange(now, DateTimeOffset.Now.AddSeconds(-5), DateTimeOffset.Now.AddSeconds(5));
			game.HomeModel.OpenDailyGift(now);
			Assert.False(game.HomeModel.TryGetDailyGift(out _, out _));
			Assert.Equal(new[] { 2 }, game.ItemModel.StorehouseItems.Items.Select(x => x.ItemMasterId));
			// The one-time gift (a sword and three bread) is listed until opened, and opens once.
			Assert.Equal(2, game.HomeModel.OneTimeGifts.Single().Id);
			game.HomeModel.OpenOneTimeGift(2);
			game.HomeModel.OpenOneTimeGift(2);
			Assert.Empty(game.HomeModel.OneTimeGifts);
			Assert.Equal(new[] { 2, 1, 2 }, game.ItemModel.StorehouseItems.Items.Select(x => x.ItemMasterId));
		});

		[Fact]
		public void TheGalleryKeepsFavouritesAndMarksItemsAcquired() => OnEngine(async () =>
		{
			var game = await Start(new Disk());
			var gallery = game.GalleryModel;
			IInventoryItemChangedArg<FavoriteMonster> reset = null;
			game.Repository.FavoriteMonsters.Changed.Subscribe(x => reset = x);
			gallery.UpdateFavoriteMonsters(new[] { 2 });
			gallery.AddGalleryAchievements(new GalleryAchievement[] { gallery.CreateGalleryAchievementEnemy(1, 1, 1, 0, true), gallery.CreateGalleryAchievementItem(2, 1) });
			// A newly tamed enemy joins the favourites already set; listeners get the favourites that are stored.
			Assert.Equal(new[] { 2, 1 }, gallery.FavoriteMonsters);
			Assert.Equal(game.Repository.FavoriteMonsters.Items, reset.AllItems);
			Assert.False(((GalleryAchievementItem)gallery.GalleryAchievements.GetItem(new Identity(2))).IsAcquired);
			game.ItemModel.AddBaggageItem(1, 0);
			Assert.True(((GalleryAchievementItem)gallery.GalleryAchievements.GetItem(new Identity(2))).IsAcquired);
		});

		[Fact]
		public void TheShopRefusesWithoutMoneyOrRoom() => OnEngine(async () =>
		{
			var game = await Start(new Disk());
			game.ItemModel.AddGold(10);
			Assert.False(game.ShopModel.BuyItem(game.Masters.GetShop(1)));
			Assert.False(game.ShopModel.BuyItem(game.Masters.GetShop(3)));
			Assert.Equal(10, game.ItemModel.Gold.Item);
			Assert.Empty(game.ItemModel.BaggageItems.Items);
			// A full bag (Rike carries 20): no buying, moving in or bread.
			game.ItemModel.AddBaggageItems(Enumerable.Range(1, 20).Select(i => new Item(i, 1, 0)).ToArray());
			game.ItemModel.MoveToStorehouse(20);
			game.ItemModel.AddBaggageItem(1, 0);
			Assert.False(game.ShopModel.CanBuyItem(1, game.Masters.GetItem(1)));
			Assert.False(game.ItemModel.MoveToBaggage(1, 20));
			Assert.False(game.ItemModel.AddBread(1));
			Assert.Equal((20, 1), (game.ItemModel.BaggageItems.Items.Count(), game.ItemModel.StorehouseItems.Items.Count()));
		});

		[Fact]
		public void NoGiftPastItsExpiryOrWithoutNetworkTime() => OnEngine(async () =>
		{
			var dir = Directory.CreateTempSubdirectory().FullName;
			foreach (var f in Directory.GetFiles(DrMasterTests.Data)) File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
			var gifts = new[] { new GiftMaster(1, "Daily", new[] { new RewardItem(2, 1) }), new GiftMaster(2, "Welcome", new[] { new RewardItem(2, 3) }, DateTimeOffset.Now.AddDays(-1)) };
			File.WriteAllText(Path.Combine(dir, "GiftMaster.GiftMaster.json"), Js.SerializeToString(gifts));
			var game = await Start(new Disk());
			await game.LoadMastersAsync(new DrMasterTests.Files(dir), Js, CancellationToken.None);
			Assert.Empty(game.HomeModel.OneTimeGifts);

			using var silent = new UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 0));
			TimeService.NtpServers = new[] { silent.Client.LocalEndPoint.ToString(), "127.0.0.1:" + DrMasterTests.FreePort() };
			Assert.False(game.HomeModel.TryGetDailyGift(out _, out _));
		});

		// Cancels its token once the server's master version has arrived.
		sealed class CancelAfterVersion(string url, CancellationTokenSource cts) : HttpApiClient(url, Js)
		{
			protected override async Task<object> PostInternal(string methodName, string relativeUrl, object request, Type requestType, Type responseType, bool isSecure, Dictionary<string, string> headers, CancellationToken ct, IProgress<float> progress)
			{
				var response = await base.PostInternal(methodName, relativeUrl, request, requestType, responseType, isSecure, headers, ct, progress);
				if (relativeUrl.Contains("getMasterVersion")) cts.Cancel();
				return response;
			}
		}

		[Fact]
		public void SaveDataNeedsItsKeyAndLoadingStopsWhenCancelled() => OnEngine(async () =>
		{
			var disk = new Disk();
			(await Start(disk)).ItemModel.AddGold(30);
			// Another key fails to decrypt (or, rarely, yields bytes that do not parse).
			await Assert.ThrowsAnyAsync<Exception>(() => Start(disk, "another key"));
			using var cts = new CancellationTokenSource();
			var e = await Assert.ThrowsAnyAsync<Exception>(() => Start(new Disk(), api: new CancelAfterVersion(Server.Value.Url, cts), ct: cts.Token));
			Assert.IsAssignableFrom<OperationCanceledException>(e.GetBaseException());
		});
	}
}
