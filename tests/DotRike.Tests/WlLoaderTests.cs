using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.ApplicationModel;
using WelneLio;
using WelneLio.Audio;
using WelneLio.Loader;
using WelneLio.Resource;
using WelneLio.Storage;
using WelneLio.Updatables;
using Xunit;

namespace DotRike.Tests
{
	public class WlLoaderTests
	{
		static DelegateResourceLoader<byte[]> Piece(params byte[] b) => new(_ => Task.FromResult(b));

		class AsText(IResourceLoader loader) : FilterResourceLoader<string>(loader);

		class Length(IResourceLoader<byte[]> loader) : FilterResourceLoader<byte[], int>(loader)
		{
			public override async Task<int> LoadAsync() => (await Loader.LoadAsync()).Length;
		}

		[Fact]
		public async Task LoadersPassInfoConvertAndMergeSplitBinaries()
		{
			var info = new ResourceInfo("h1", "v", "http://x/a/b.bin?v=2", 3, "bin");
			IResourceLoader untyped = new DelegateResourceLoader<string>(i => Task.FromResult(i.Url), info);
			Assert.Equal(info.Url, await untyped.LoadAsync());
			Assert.Equal(info.Url, await new AsText(untyped).LoadAsync());
			Assert.Same(info, new AsText(untyped).ResourceInfo);
			Assert.Equal(2, await ((IResourceLoader)new Length(Piece(1, 2))).LoadAsync());
			Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, await new[] { Piece(1, 2), Piece(3), Piece(4, 5) }.Merge().LoadAsync());
			Assert.Equal(new byte[] { 7 }, await new[] { Piece(7) }.Merge().LoadAsync());
		}

		[Fact]
		public void ResourceInfoPathsAndCache()
		{
			var info = new ResourceInfo("h1", "v", "http://x/a/b.bin?v=2", 3, "bin");
			Assert.Equal(("b.bin", Path.Combine("b.bin", "h1.cache")), (info.ToFolderPath(), info.ToFilePath()));
			Assert.Equal("c.bin", new ResourceInfo("h", "v", "http://x/c.bin", 0, "").ToFolderPath());
			var s = new GcStorageApiTests.FolderStorage();
			Assert.False(info.IsCached(s));
			Directory.CreateDirectory(Path.Combine(s.Dir, "b.bin"));
			s.Write(info.ToFilePath(), "x");
			Assert.True(info.IsCached(s));
		}

		[Fact]
		public async Task LoadersThatFailOrMiss()
		{
			await Assert.ThrowsAsync<InvalidCastException>(() => new AsText(Piece(1)).LoadAsync());
			var broken = new DelegateResourceLoader<byte[]>(_ => Task.FromException<byte[]>(new ResourceLoaderException("lost", "u")));
			Assert.Equal("lost\nu", (await Assert.ThrowsAsync<ResourceLoaderException>(() => new[] { Piece(1), broken }.Merge().LoadAsync())).Message);
			var finder = new ResourceFinder(new MemoryResourceProvider(), _ => Task.FromResult<IResourcePackage>(null));
			Assert.Equal("p", (await Assert.ThrowsAsync<ResourceLoaderException>(() => finder.LoadAsync<string>("p"))).Url);
			await Assert.ThrowsAsync<ResourceLoaderException>(() => finder.LoadAllAsync<string>("p"));
		}

		class GateProvider : IResourceProvider
		{
			public int Calls;
			public TaskCompletionSource<object> Gate = new();
			async Task<T> Wait<T>() => (T)await Gate.Task;
			public Task<T> LoadAsync<T>(string path) { Calls++; return path == "none" ? null : Wait<T>(); }
			public Task<IEnumerable<T>> LoadAllAsync<T>(string path) => null;
			public void Dispose() { }
		}

		[Fact]
		public void BufferedProviderSharesOneLoadPerPathAndKeepsIt()
		{
			var frame = new WlTimelineTests.FrameContext(); // the main thread's frame: posts run when it is pumped
			var previous = SynchronizationContext.Current;
			SynchronizationContext.SetSynchronizationContext(frame);
			try
			{
				var inner = new GateProvider();
				var p = new BufferedResourceProvider(inner);
				var a = p.LoadAsync<string>("a");
				var b = p.LoadAsync<string>("a");
				Assert.Equal(1, inner.Calls);
				inner.Gate.SetResult("v");
				frame.Pump(); // the load, then the cache write and the release of the path queued after it
				Assert.Equal(("v", "v"), (a.Result, b.Result));
				Assert.Equal("v", p.LoadAsync<string>("a").Result);
				Assert.Equal(1, inner.Calls);
				Assert.Null(p.LoadAsync<string>("none"));
				// A failed load is neither kept nor cached: the next call asks again.
				inner.Gate = new();
				var failed = p.LoadAsync<string>("f");
				inner.Gate.SetException(new IOException());
				frame.Pump();
				Assert.Throws<IOException>(() => failed.GetAwaiter().GetResult());
				p.LoadAsync<string>("f");
				Assert.Equal(4, inner.Calls);
			}
			finally { SynchronizationContext.SetSynchronizationContext(previous); }
		}

		class Package : IResourcePackage
		{
			public int Calls;
			public Task<object> LoadAsync(string name, Type type) { Calls++; return Task.FromResult<object>("pkg"); }
			public Task<IEnumerable<object>> LoadAllAsync(Type type) => Task.FromResult<IEnumerable<object>>(new object[] { "x", 1, "y" });
		}

		[Fact]
		public async Task FinderAsksProvidersThenPackagesAndCachesPackageResults()
		{
			var memory = new MemoryResourceProvider();
			await memory.WriteAsync("known", "mem");
			var package = new Package();
			var finder = new ResourceFinder(memory, _ => Task.FromResult<IResourcePackage>(package));
			Assert.Equal("mem", await finder.LoadAsync<string>("known"));
			var first = finder.LoadAsync<string>("other");
			Assert.Equal(("pkg", "pkg"), (await first, await finder.LoadAsync<string>("other")));
			Assert.Equal(1, package.Calls);
			Assert.Equal(new[] { "x", "y" }, await finder.LoadAllAsync<string>("all"));
		}

		[Fact]
		public async Task SequencerStoppedBeforeItsNextTrackEndsAndDropsTheChannel()
		{
			foreach (var tracks in new[] { 1, 2 })
			{
				var engine = new TestAudioEngine();
				var list = new PlayList();
				for (var i = 0; i < tracks; i++) list.Tracks.Add(new Track("t" + i));
				var seq = new AudioPlayer(engine).Play(list, EnsembleMode.None);
				if (tracks == 1) seq.Stop(); // while loading
				engine.Load.SetResult(new TestAudioData(list.Tracks[0]));
				if (tracks == 2) seq.Stop(); // while the first track plays
				await seq.Task.WaitAsync(TimeSpan.FromSeconds(5));
				Assert.False(seq.IsPlaying);
				Assert.Null(seq.Channel);
			}
		}
	}

	// Application.Current is static: these share the collection of GcTaskTests so they never race.
	[Collection("Application")]
	public class WlApplicationTests
	{
		[Fact]
		public void SynchronizationContextRunsPostsWhenUpdatedAndReportsErrors()
		{
			var reported = new List<Exception>();
			Application.Current = new Application(null, reported.Add);
			var ctx = new UpdatableSynchronizationContext();
			var seen = new List<int>();
			ctx.Post(_ => { seen.Add(1); ctx.Post(_ => seen.Add(3), null); }, null);
			ctx.Post(_ => throw new FormatException(), null);
			ctx.Post(_ => throw new OperationCanceledException(), null);
			ctx.Post(_ => seen.Add(2), null);
			Assert.Empty(seen);
			ctx.Update();
			Assert.Equal(new[] { 1, 2, 3 }, seen);
			Assert.True(ctx.IsEmpty);
			Assert.IsType<FormatException>(Assert.Single(reported));
		}

		[Fact]
		public async Task NoThrowFormsAndFireAndForget()
		{
			var reported = new List<Exception>();
			Application.Current = new Application(null, reported.Add);
			var canceled = new DelayInstruction(TimeSpan.FromSeconds(1));
			canceled.Cancel();
			var faulted = AwaitableInstruction.FromException(new FormatException());
			Assert.IsType<FormatException>((await faulted.NoThrow()).Exception.InnerException);
			Assert.Null((await canceled.NoThrow()).Exception);
			Assert.Equal(4, (await AwaitableInstruction.FromResult(4).NoThrow()).Result);
			Assert.True((await canceled.NoThrowOnCancel()).IsCanceled);
			Assert.False((await AwaitableInstruction.FromResult(4).NoThrowOnCancel()).IsCanceled);
			await Assert.ThrowsAsync<FormatException>(async () => await faulted.NoThrowOnCancel());
			canceled.FireAndForget();
			faulted.FireAndForget();
			AwaitableInstruction.FromException<int>(new IOException()).FireAndForget();
			Assert.Collection(reported, e => Assert.IsType<FormatException>(e), e => Assert.IsType<IOException>(e));
		}
	}
}
