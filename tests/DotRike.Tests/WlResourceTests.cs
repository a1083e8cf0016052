using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WelneLio.Loader;
using WelneLio.Resource;
using Xunit;

namespace DotRike.Tests
{
	public class WlResourceTests
	{
		class FailingProvider : IResourceProvider
		{
			public int Calls;
			public Task<T> LoadAsync<T>(string path) { Calls++; return Task.FromException<T>(new InvalidOperationException("down")); }
			public Task<IEnumerable<T>> LoadAllAsync<T>(string path) => null;
			public void Dispose() { }
		}

		static async Task<MemoryResourceProvider> Memory(string path, object value)
		{
			var m = new MemoryResourceProvider();
			await m.WriteAsync(path, value);
			return m;
		}

		[Fact]
		public async Task GroupFallsThroughToTheNextProvider()
		{
			var group = new ResourceManager("main");
			group.Children.Add(await Memory("a", "first"));
			group.Children.Add(await Memory("b", "second"));
			group.Children.Add(await Memory("a", "shadowed"));
			Assert.Equal("first", await group.LoadAsync<string>("a"));
			Assert.Equal("second", await group.LoadAsync<string>("b"));
			Assert.Null(group.LoadAsync<string>("c"));
		}

		[Fact]
		public async Task MemoryEvictsOldestAndDropsOtherTypes()
		{
			var m = new MemoryResourceProvider(2);
			await m.WriteAsync("1", "x");
			await m.WriteAsync("2", "y");
			await m.WriteAsync("3", "z");
			Assert.Null(m.LoadAsync<string>("1"));
			Assert.Equal("z", await m.LoadAsync<string>("3"));
			Assert.Null(m.LoadAsync<int[]>("2"));
			Assert.Null(m.LoadAsync<string>("2"));
		}

		[Fact]
		public async Task FiltersConvertPathsAndDelay()
		{
			var inner = await Memory("data/a", "v");
			var provider = new RandomDelayResourceProvider(new DelayResourceProvider(new PathConversionResourceProvider(inner, p => "data/" + p), 5), 1, 3);
			Assert.Equal("v", await provider.LoadAsync<string>("a"));
			Assert.Null(provider.LoadAsync<string>("b"));
		}

		[Fact]
		public async Task RetryableTriesAgainThenThrowsAndPassesNotFound()
		{
			var failing = new FailingProvider();
			var retry = new RetryableResourceProvider(failing, 2);
			var ex = await Assert.ThrowsAsync<InvalidOperationException>(() => retry.LoadAsync<string>("a"));
			Assert.Equal(3, failing.Calls);
			Assert.Null(new RetryableResourceProvider(new MemoryResourceProvider(), 2).LoadAsync<string>("a"));
		}

		[Fact]
		public async Task LoadAsyncReportsMissesAndFailuresWithThePath()
		{
			var missing = await Assert.ThrowsAsync<ResourceLoaderException>(() => ResourceProviderExtensions.LoadAsync<string>("x", new MemoryResourceProvider().LoadAsync<string>));
			Assert.Contains("x", missing.ToString());
			var failed = await Assert.ThrowsAsync<ResourceLoaderException>(() => ResourceProviderExtensions.LoadAsync<string>("y", new FailingProvider().LoadAsync<string>));
			Assert.IsType<InvalidOperationException>(failed.InnerException);
		}
	}
}
