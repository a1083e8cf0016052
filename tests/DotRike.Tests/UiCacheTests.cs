using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using WelneLio.UI.Cache;
using WelneLio.UI.Controls;
using Xunit;

namespace DotRike.Tests
{
	class PooledView : CacheableMonoBehaviour { }

	[Collection("Application")]
	public class UiCacheTests
	{
		internal static PooledView Prefab()
		{
			var prefab = new GameObject("prefab");
			prefab.AddComponent<BindingTarget>();
			return prefab.AddComponent<PooledView>();
		}

		internal static T Get<T>(ValueTask<T> task) => UnityScope.Result(task.AsTask());

		[Fact]
		public void PooledContentIsReleasedAndReused()
		{
			using var _ = Ui.Scope(out var reported);
			var prefab = Prefab();
			var layer = new GameObject("cache").transform;
			var parent = new GameObject("parent");
			var loads = 0;
			var cache = new AsyncContentCache<PooledView>(1, ct => { loads++; return Task.FromResult(prefab); }, layer);
			Assert.Equal(0, loads);

			var first = Get(cache.GetContentAsync(parent, default));
			Assert.Same(parent.transform, first.transform.parent);
			var token = first.CancelOnRelease;
			first.GetComponent<BindingTarget>().DataContext = "data";
			cache.ReleaseContent(first);
			Assert.True(token.IsCancellationRequested);
			Assert.False(first.gameObject.activeSelf);
			Assert.Same(layer, first.transform.parent);
			Assert.Null(first.GetComponent<BindingTarget>().DataContext);

			Assert.Same(first, Get(cache.GetContentAsync(parent, default)));
			Assert.True(first.gameObject.activeSelf && first.CancelOnRelease.CanBeCanceled);
			Assert.NotSame(first, Get(cache.GetContentAsync(parent, default)));
			Assert.Equal(1, loads);
			Assert.Empty(reported);
		}

		[Fact]
		public void AsyncCacheFailsWithoutPrefabAndAfterDisposal()
		{
			using var _ = Ui.Scope(out var reported);
			var layer = new GameObject("cache").transform;
			var missing = new AsyncContentCache<PooledView>(0, ct => Task.FromResult<PooledView>(null), layer);
			Assert.Throws<FileNotFoundException>(() => Get(missing.GetContentAsync(layer, default)));

			var cache = new AsyncContentCache<PooledView>(0, ct => Task.FromResult(Prefab()), layer);
			var content = Get(cache.GetContentAsync(layer, default));
			Assert.Throws<InvalidOperationException>(() => ((IInitializable)content).Initialize());
			UnityScope.Wait(cache.DisposeAsync().AsTask());
			Assert.Throws<ObjectDisposedException>(() => Get(cache.GetContentAsync(layer, default)));
			cache.ReleaseContent(content);
			EngineLoop.Frame();
			Assert.True(content == null);
		}

		[Fact]
		public void CacheMapsRejectUnknownKeysAndUseAfterDisposal()
		{
			using var _ = Ui.Scope(out var reported);
			var layer = new GameObject("cache").transform;
			var map = new ContentCacheMap<string, PooledView>((key, ct) => Task.FromResult(Prefab()), layer);
			var a = Get(map.GetContentAsync("a", layer, default));
			Assert.Throws<InvalidOperationException>(() => map.ReleaseContent("b", a));
			map.ReleaseContent("a", a);
			Assert.Same(a, Get(map.GetContentAsync("a", layer, default)));

			var sync = new SyncContentCacheMap<string, PooledView>(key => Prefab(), layer);
			var b = sync.GetContent("b", layer.gameObject);
			sync.Dispose();
			Assert.Throws<TaskCanceledException>(() => sync.GetContent("b", layer.gameObject));
			sync.ReleaseContent("b", b);
			EngineLoop.Frame();
			Assert.True(b == null);
			Assert.Empty(reported);
		}

		[Fact]
		public void CacheMapServesASecondCallerAfterTheFirstCancelsTheSharedLoad()
		{
			using var _ = Ui.Scope(out var reported);
			var layer = new GameObject("cache").transform;
			var gate = new TaskCompletionSource();
			var map = new ContentCacheMap<string, PooledView>(async (key, ct) => { await gate.Task.WaitAsync(ct); return Prefab(); }, layer);
			var cts = new CancellationTokenSource();
			map.GetContentAsync("a", layer, cts.Token);
			var second = map.GetContentAsync("a", layer, default);
			cts.Cancel();
			gate.SetResult();
			Assert.NotNull(Get(second));
			Assert.Empty(reported);
		}
	}
}
