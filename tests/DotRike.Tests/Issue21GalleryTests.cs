using System;
using System.IO;
using System.Text.Json;
using BrateVo.DotRike;
using BrateVo.DotRike.Game;
using GameServer;
using GeneratedCommon.Api;
using GeneratedCommon.Serialization.Json;
using UnityEngine;
using WelneLio.Inventories;
using WelneLio.Storage;
using Xunit;

namespace DotRike.Tests
{
	// Issue 21: the gallery (part 010) through a GameModel built as MainScene builds it (settings, PlayerPrefs storages, server masters).
	[Collection("Application")]
	public class Issue21GalleryTests : IDisposable
	{
		static readonly JsonElement Settings = JsonDocument.Parse(File.ReadAllText(Path.Combine(DrMasterTests.Data, "Settings", "AppSettings.json"))).RootElement;
		static readonly Lazy<StandInServer> Server = new(() => DrMasterTests.Server(DrMasterTests.Data));
		readonly string _prefs = PlayerPrefs.FilePath;
		public Issue21GalleryTests() => PlayerPrefs.FilePath = Path.Combine(Directory.CreateTempSubdirectory().FullName, "prefs.json");
		public void Dispose() => PlayerPrefs.FilePath = _prefs;

		[Fact]
		public void KillsOfOneNewGalleryInOneBatchCountTogether() => GameModelTests.OnEngine(async () =>
		{
			string S(string name) => Settings.GetProperty(name).GetString();
			var game = new GameModel(new PlayerPrefsStorage(S("cached_storage")), new PlayerPrefsStorage(S("uncached_storage")), JsonSerializerFactory.Instance, S("save_key"));
			await game.LoadMastersAsync(new HttpApiClient(Server.Value.Url, JsonSerializerFactory.Instance), JsonSerializerFactory.Instance, default);
			game.LoadSyncResult();
			var gallery = game.GalleryModel;
			// Slimes (enemy 1) and a golem (enemy 2) both belong to gallery 1, not yet in the book.
			gallery.AddGalleryAchievements(new GalleryAchievement[] { gallery.CreateGalleryAchievementEnemy(1, killedCount: 3), gallery.CreateGalleryAchievementEnemy(2, killedCount: 2), gallery.CreateGalleryAchievementEnemy(1, killedCount: 4) });
			Assert.Equal(9, ((GalleryAchievementEnemy)gallery.GalleryAchievements.GetItem(new Identity(1))).KilledCount);
		});
	}
}
