using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UIData;
using UnityEditor;
using UnityEngine;
using WelneLio;
using WelneLio.Loader;
using WelneLio.Resource.Unity;
using WelneLio.Updatables;
using Xunit;
using Object = UnityEngine.Object;

namespace DotRike.Tests
{
	[Collection("Application")]
	public class WlUnityFaultTests
	{
		static DelegateResourceLoader<byte[]> Piece(params byte[] b) => new(_ => Task.FromResult(b));

		[Fact]
		public async Task SplitBinaryLoadedUntypedThroughABundlePackageIsWhole()
		{
			var package = new AssetBundleResourcePackage(new[] { Piece(1, 2), Piece(3, 4), Piece(5, 6) }.Merge());
			Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6 }, await package.LoadAsync(null, typeof(byte[])));
		}

		[Fact]
		public async Task AFailedChildFailsWhenAllAndWhenAny()
		{
			var ok = new AwaitableInstructionCompletionSource();
			var all = AwaitableInstruction.WhenAll(AwaitableInstruction.FromException(new FormatException()), ok.AwaitableInstruction);
			ok.SetResult();
			await Assert.ThrowsAsync<FormatException>(async () => await all);
			var any = AwaitableInstruction.WhenAny(AwaitableInstruction.FromException(new TimeoutException()), new DelayInstruction(TimeSpan.FromSeconds(1)));
			await Assert.ThrowsAsync<TimeoutException>(async () => await any);
		}

		[Fact]
		public void StopRunsItemsAddedSinceTheLastUpdate()
		{
			var c = new UpdatableCollection();
			var (a, b) = (new FrameCounter(1), new FrameCounter(2));
			c.Add(a);
			c.Add(b);
			Assert.Null(c.Stop(() => false, TimeSpan.FromSeconds(1)));
			Assert.True(a.IsDisposed && b.IsDisposed);
		}

		[Fact]
		public void DataBinderFollowsMovesResetsAndARange()
		{
			using var _ = new UnityScope();
			var prefab = new GameObject().AddComponent<ItemView>();
			ItemView Create(string item, int index) => Object.Instantiate(prefab);
			var items = new ObservableCollection<string> { "a", "b", "c" };
			var (holder, rangeHolder) = (new ItemsHolder<ItemView>(), new ItemsHolder<ItemView>());
			DataBinder.New(items, holder, Create);
			DataBinder.New(new ObservableRangeCollection<string>(items, 1, 2), rangeHolder, Create);
			Assert.Equal(new[] { "b", "c" }, rangeHolder.Select(v => v.Text));
			items.Move(0, 2);
			Assert.Equal(new[] { "b", "c", "a" }, holder.Select(v => v.Text));
			Assert.Equal(new[] { "c", "a" }, rangeHolder.Select(v => v.Text));
			items.Clear();
			Assert.Empty(holder);
			Assert.Empty(rangeHolder);
		}

		[Fact]
		public void AwaitingAnAudioSourceDestroyedWhilePlayingEnds()
		{
			using var _ = new UnityScope();
			var source = new GameObject().AddComponent<AudioSource>();
			source.clip = AudioClip.Create("bgm", 1f);
			source.loop = true;
			source.Play();
			var played = source.ToTask();
			EngineLoop.Frame();
			Object.Destroy(source.gameObject);
			UnityScope.Until(() => played.IsCompleted, 120);
		}

		[Fact]
		public void AssetDatabaseCacheManagerLoadsABundlesAssetsByKey()
		{
			using var _ = new UnityScope();
			AssetDatabase.RootPath = Path.Combine(Path.GetTempPath(), "dotrike-" + Guid.NewGuid().ToString("N"));
			var ui = Directory.CreateDirectory(Path.Combine(AssetDatabase.RootPath, "ui/Assets/ResourcesOfAssetBundleSource/UI")).FullName;
			File.WriteAllText(Path.Combine(ui, "Icon.txt"), "icon");
			File.WriteAllText(Path.Combine(ui, "Title.txt"), "title");
			var info = new ResourceInfo("h", "v", "http://x/ui?v=2", 0, "bundle");
			var cache = new AssetDatabaseCacheManager();
			UnityScope.Wait(cache.AddAssetBundleAsync(new DelegateResourceLoader<AssetBundle>(_ => throw new InvalidOperationException(), info)));
			Assert.Equal("icon", UnityScope.Result(cache.LoadAsync<TextAsset>("ui/icon")).text);
			Assert.Equal("title", ((TextAsset)cache.Load("UI/Title", typeof(TextAsset))).text);
			Assert.Equal("title", UnityScope.Result(cache.LoadAllAsync<TextAsset>("ui/title")).Single().text);
			Assert.Null(cache.LoadAsync<TextAsset>("ui/none"));
		}
	}
}
