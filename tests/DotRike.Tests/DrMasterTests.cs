using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike;
using GameServer;
using GeneratedCommon.Api;
using GeneratedCommon.Serialization;
using GeneratedCommon.Serialization.Json;
using WelneLio.Inventories;
using WelneLio.Resource;
using Xunit;

namespace DotRike.Tests
{
	public class DrMasterTests
	{
		// The bundled data set (game/Resources, copied beside the tests).
		internal static readonly string Data = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly JsonSerializerFactory Js = JsonSerializerFactory.Instance;

		// Resources read from a folder: "<Type>.<Type>" is the file "<Type>.<Type>.json".
		internal class Files(string dir) : IResourceProvider
		{
			public Task<T> LoadAsync<T>(string path) => Task.FromResult((T)(object)File.ReadAllBytes(Path.Combine(dir, path + ".json")));
			public Task<IEnumerable<T>> LoadAllAsync<T>(string path) => throw new NotSupportedException();
			public void Dispose() { }
		}

		internal static Task<MasterRepository> Bundled(string dir = null) => MasterRepository.LoadAsync(new Files(dir ?? Data), Js, CancellationToken.None);

		internal static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			var port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		internal static StandInServer Server(string dir) => new StandInServer($"http://127.0.0.1:{FreePort()}/", dir).Start();

		static InitApi Api(StandInServer s) => new InitApi(new HttpApiClient(s.Url, Js));

		static CacheMasterRepository FromServer(InitApi api, WelneLio.Storage.IStorage storage) => new CacheMasterRepository(api, storage, Js, v => new GetMastersOption(v, null));

		// Every table of a repository, serialized in the game's JSON.
		static string Dump(MasterRepository m) => string.Join("\n", typeof(MasterRepository).GetProperties()
			.Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(IEnumerable<>))
			.Select(p => p.Name + ":" + string.Join(",", ((System.Collections.IEnumerable)p.GetValue(m)).Cast<object>().Select(Js.SerializeToString))));

		// A copy of the data set with one table changed (null: removed).
		static string DataWith(string table, string json)
		{
			var dir = Directory.CreateTempSubdirectory().FullName;
			foreach (var f in Directory.GetFiles(Data)) File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
			var path = Path.Combine(dir, table + "." + table + ".json");
			if (json == null) File.Delete(path); else File.WriteAllText(path, json);
			return dir;
		}

		[Fact]
		public async Task BundledDataLoadsAllTablesLinked()
		{
			var m = await Bundled();
			Assert.True(((CacheMasterRepository)m).IsLoadCompleted);
			Assert.Equal(4, m.Items.Count());
			Assert.Equal("Welcome", m.GiftSettingMaster.StartingGiftMaster.Single().Name);
			Assert.Equal(2, m.DungeonSettingMaster.BreadItemMaster.Id);
			Assert.Equal("Bread", m.GetShop(1).Item.ItemMaster.Name);
			// Product back-links: a gold shop entry, a medal shop entry and a character's unlock.
			Assert.Same(m.GetShop(2), m.GetProduct(1).ShopMaster);
			Assert.Same(m.GetShop(3), m.GetProduct(3).ShopMaster);
			Assert.Same(m.GetCharacter(2), m.GetProduct(2).CharacterMaster);
			Assert.Equal(new[] { "main", "go", "stay" }, m.GetDrama(1).Dramas[0].Librettos[0].Sections.Select(s => s.Identifier));
		}

		[Fact]
		public async Task ServerStandInLoadsTheSameRepositoryOverHttp()
		{
			using var server = Server(Data);
			using var api = Api(server);
			var requests = 0;
			api.Requesting.Subscribe(_ => requests++);
			var version = (await api.GetMasterVersionAsync()).MasterVersion;
			var m = FromServer(api, new GcStorageApiTests.FolderStorage());
			await m.LoadAllAsync(version, 4);
			Assert.True(m.IsLoadCompleted);
			Assert.Equal(28, requests);
			Assert.Equal(Dump(await Bundled()), Dump(m));
			Assert.Same(m.GetShop(2), m.GetProduct(1).ShopMaster);
			Assert.Equal(server.Url, (await api.GetServerUrlAsync(new GetServerUrlRequest())).ServerUrl);
			Assert.Equal(server.Url, (await api.GetResourceSettingAsync(new GetResourceSettingRequest())).AssetRootUrl);
			Assert.InRange((await api.GetDateTimeNowAsync()).Now, DateTimeOffset.Now.AddMinutes(-1), DateTimeOffset.Now.AddMinutes(1));
		}

		[Fact]
		public async Task IMasterApiExtensionsWrapTheRequest()
		{
			using var server = Server(Data);
			using var api = Api(server);
			Assert.Equal(new[] { 1, 2, 3 }, (await api.GetShopMastersAsync(new GetMastersOption("1"))).Masters.Select(x => x.Id));
			Assert.Equal(2, (await api.GetLanguageMastersAsync()).Masters.Length);
		}

		[Fact]
		public async Task TablesAreCachedInStorageUntilCleared()
		{
			var server = Server(Data);
			using var api = Api(server);
			var storage = new GcStorageApiTests.FolderStorage();
			var version = (await api.GetMasterVersionAsync()).MasterVersion;
			var m = FromServer(api, storage);
			await m.LoadAllAsync(version);
			server.Dispose();
			m.ClearMemory();
			Assert.False(m.IsLoadCompleted);
			Assert.Null(m.GetItem(2));
			await m.LoadAllAsync(version); // the server is gone: storage answers
			Assert.Equal("Bread", m.GetItem(2).Name);
			m.ClearStorage();
			m.ClearMemory();
			await Assert.ThrowsAnyAsync<Exception>(() => m.LoadAllAsync(version));
			Assert.False(m.IsLoadCompleted);
		}

		[Fact]
		public async Task InMemoryRepositoryFromADictionary()
		{
			var data = Directory.GetFiles(Data).Select(Path.GetFileName).ToDictionary(f => f.Split('.')[0],
				f => Js.DeserializeFromBytes(File.ReadAllBytes(Path.Combine(Data, f)), typeof(MasterRepository).Assembly.GetType("BrateVo.DotRike." + f.Split('.')[0]).MakeArrayType()));
			var m = new CacheMasterRepository(data);
			Assert.True(m.IsLoadCompleted);
			Assert.Equal(Dump(await Bundled()), Dump(m));
			data.Remove("TipsMaster");
			Assert.Throws<KeyNotFoundException>(() => new CacheMasterRepository(data));
		}

		[Fact]
		public async Task LoadFailsOnAMissingTableAServerErrorOrAProductWithNoBackLink()
		{
			var noTips = DataWith("TipsMaster", null);
			await Assert.ThrowsAsync<FileNotFoundException>(() => Bundled(noTips));
			using (var server = Server(noTips))
			using (var api = Api(server))
			{
				var m = FromServer(api, new GcStorageApiTests.FolderStorage());
				var version = (await api.GetMasterVersionAsync()).MasterVersion;
				await Assert.ThrowsAnyAsync<Exception>(() => m.LoadAllAsync(version));
				Assert.False(m.IsLoadCompleted);
			}
			var orphan = DataWith("ProductMaster", "[{\"id\":9,\"name\":\"Nothing\",\"price\":{\"discriminator\":1,\"value\":1}}]");
			using (var server = Server(orphan))
			using (var api = Api(server))
			{
				var m = FromServer(api, new GcStorageApiTests.FolderStorage());
				var e = await Assert.ThrowsAsync<Exception>(() => m.LoadAllAsync(MasterVersion.Latest));
				Assert.EndsWith("id=9", e.Message);
			}
		}
	}
}
