using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UIData;
using UnityEngine;
using WelneLio.Loader;
using WelneLio.Resource.Unity;
using WelneLio.Storage;
using Xunit;
using Object = UnityEngine.Object;

namespace DotRike.Tests
{
	class ItemView : MonoBehaviour, IItemContainer<string>
	{
		public string Text;
		public void InvalidateData(string oldItem, string newItem, int index, string propertyName) => Text = newItem;
	}

	[Collection("Application")]
	public class UnityResourceTests
	{
		static string TempFolder(params (string path, string text)[] files)
		{
			var root = Path.Combine(Path.GetTempPath(), "dotrike-" + Guid.NewGuid().ToString("N"));
			foreach (var (path, text) in files)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, path)));
				File.WriteAllText(Path.Combine(root, path), text);
			}
			return root;
		}

		[Fact]
		public void PlayerPrefsStorageFileIsWrittenDisposedAndReadBack()
		{
			using var _ = new UnityScope();
			PlayerPrefs.FilePath = Path.Combine(TempFolder(), "prefs.json");
			var storage = new PlayerPrefsStorage("save").OpenFolder("slot");
			var data = new ThroughBinarySerializer().Serialize(new byte[] { 1, 2, 3 });
			using (var s = storage.OpenWrite("a")) s.Write(data, 0, 3);
			Assert.True(File.Exists(PlayerPrefs.FilePath));
			PlayerPrefs.FilePath = PlayerPrefs.FilePath;
			Assert.True(PlayerPrefs.HasKey("save_slot_a"));
			using (var s = storage.OpenRead("a")) Assert.Equal(data, new BinaryReader(s).ReadBytes(10));
			using (var s = storage.OpenWrite("a")) s.WriteByte(9);
			using (var s = storage.OpenRead("a")) Assert.Equal(new byte[] { 9 }, new BinaryReader(s).ReadBytes(10));
			storage.Delete("a");
			Assert.False(storage.Exists("a"));
			using (var s = storage.OpenRead("a")) Assert.Equal(0, s.Length);
			Assert.Empty(storage.GetFiles());
			Assert.Throws<NotImplementedException>(() => storage.Move("a", "b"));
		}

		[Fact]
		public void ResourceIsLoadedFromTheResourcesFolder()
		{
			using var _ = new UnityScope();
			Resources.RootPath = TempFolder(("texts/hello.txt", "hi"), ("texts/more/bye.txt", "bye"));
			var provider = new UnityResourcesResourceProvider { RootPath = "texts" };
			Assert.Equal("hi", UnityScope.Result(provider.LoadAsync<TextAsset>("hello")).text);
			Assert.Equal(2, UnityScope.Result(provider.LoadAllAsync<TextAsset>("")).Count());
			Assert.Null(provider.LoadAsync<TextAsset>("none"));
			Assert.Null(provider.LoadAllAsync<TextAsset>("none"));
			var logs = new List<string>();
			Action<string, string, LogType> log = (m, _, _) => logs.Add(m);
			Debug.Logged += log;
			try
			{
				var strings = new DebugResourceProvider(new StringResourceProvider(provider));
				Assert.Equal("bye", UnityScope.Result(strings.LoadAsync<string>("more/bye")));
			}
			finally { Debug.Logged -= log; }
			Assert.Equal(new[] { "BeginLoad: Path=more/bye", "EndLoad: Path=more/bye" }, logs);
			var raw = new RawDataResourceProvider(provider);
			Assert.Equal("hi"u8.ToArray(), UnityScope.Result(raw.LoadAsync<byte[]>("hello")));
			Assert.Null(raw.LoadAsync<byte[]>("none"));
		}

		[Fact]
		public void AssetBundleAssetsAreFoundByTheirKeyAfterTheMarker()
		{
			using var _ = new UnityScope();
			var root = TempFolder(("bundle/Assets/ResourcesOfAssetBundleSource/UI/Icon.txt", "icon"), ("bundle/Assets/Other/Readme.txt", "readme"));
			var loader = new DelegateResourceLoader<AssetBundle>(_ => Task.FromResult(AssetBundle.LoadFromFile(Path.Combine(root, "bundle"))));
			var cache = new AssetBundleCacheManager();
			UnityScope.Wait(cache.AddAssetBundleAsync(loader));
			Assert.True(cache.ExistsAsset("UI/icon"));
			Assert.True(cache.ExistsAsset("assets/other/readme"));
			var provider = new LocalAssetBundleResourceProvider(cache) { RootPath = "ui" };
			Assert.Equal("icon", UnityScope.Result(provider.LoadAsync<TextAsset>("icon")).text);
			Assert.Null(provider.LoadAsync<TextAsset>("none"));
			Assert.Equal("icon", ((TextAsset)cache.Load("ui/icon", typeof(TextAsset))).text);
			var package = new AssetBundleResourcePackage(loader);
			Assert.Equal("readme", ((TextAsset)UnityScope.Result(package.LoadAsync("assets/other/readme.txt", typeof(TextAsset)))).text);
			Assert.Equal(2, UnityScope.Result(package.LoadAllAsync(typeof(TextAsset))).Count());
		}

		[Fact]
		public void DataBinderKeepsViewsInStepWithANonEmptyList()
		{
			using var _ = new UnityScope();
			var items = new ObservableCollection<string> { "a", "b" };
			var prefab = new GameObject().AddComponent<ItemView>();
			var holder = new ItemsHolder<ItemView>();
			var binder = DataBinder.New(items, holder, (item, index) => Object.Instantiate(prefab));
			Assert.Equal(new[] { "a", "b" }, holder.Select(v => v.Text));
			items.Insert(1, "c");
			items[0] = "d";
			var removed = holder[2];
			items.RemoveAt(2);
			Assert.Equal(new[] { "d", "c" }, holder.Select(v => v.Text));
			EngineLoop.Frame();
			Assert.True(removed == null);
			var views = holder.ToArray();
			binder.Dispose();
			EngineLoop.Frame();
			Assert.Equal(0, holder.Count);
			Assert.All(views, v => Assert.True(v == null));
		}
	}
}
