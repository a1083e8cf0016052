using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Api;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization.Json;
using WelneLio.Inventories;
using WelneLio.Storage;
using Xunit;

namespace DotRike.Tests
{
	// A master record registered the way the generated models are; and a response type found by name.
	public class GcMaster : IIdentifiable, IRecordAccessor
	{
		static GcMaster() => TypeRepository.Register(typeof(GcMaster), new ComplexTypeInfo(typeof(GcMaster),
			new[] { new RecordFieldInfo(typeof(int), "id", 0, true), new RecordFieldInfo(typeof(string), "name", 1) }, 77u, () => new GcMaster()));
		public int Key; public string Name;
		public Identity Id => Key.ToIdentity();
		public object Get(int index) => index == 0 ? Key : Name;
		public void Set(int index, object value) { if (index == 0) Key = (int)value; else Name = (string)value; }
	}

	public enum GcPingResponse { None, Pong }

	public class GcStorageApiTests
	{
		// A storage over a temporary folder.
		internal class FolderStorage : IStorage
		{
			public readonly string Dir = Directory.CreateTempSubdirectory().FullName;
			string P(string path) => Path.Combine(Dir, path);
			public Stream OpenRead(string path) => File.OpenRead(P(path));
			public Stream OpenWrite(string path) => File.Create(P(path));
			public void Delete(string path) => File.Delete(P(path));
			public bool Exists(string path) => File.Exists(P(path));
			public IStorage OpenFolder(string path) => throw new NotSupportedException();
			public void Delete() => throw new NotSupportedException();
			public void Move(string s, string d) => throw new NotSupportedException();
			public void Copy(string s, string d, bool o) => throw new NotSupportedException();
			public IEnumerable<string> GetFiles() => throw new NotSupportedException();
			public IEnumerable<string> GetFolders() => throw new NotSupportedException();
		}

		static GcMaster[] Table(string name) => new[] { new GcMaster { Key = 1, Name = name } };

		[Fact]
		public async Task LocalCacheKeepsItsFileUntilTheVersionChanges()
		{
			var s = new FolderStorage();
			var calls = 0;
			LocalCache<string[]> Cache() => new((v, ct) => { calls++; return Task.FromResult(new[] { "data" + v }); }, s, JsonSerializerFactory.Instance, null, "m");
			Assert.Equal(new[] { "data1" }, await Cache().GetAsync("1", false));
			Assert.Equal(new[] { "data1" }, await Cache().GetAsync("1", false));
			Assert.Equal(1, calls);
			Assert.Equal("1", s.ReadString("m.version"));
			Assert.Equal(new[] { "data2" }, await Cache().GetAsync("2", false));
			await Cache().GetAsync("2", true);
			Assert.Equal(3, calls);
			s.Write("t", "版");
			Assert.Equal(new byte[] { 0xE7, 0x89, 0x88 }, File.ReadAllBytes(Path.Combine(s.Dir, "t")));
			// A failing loader leaves neither the data nor the version mark behind.
			await Assert.ThrowsAsync<AggregateException>(() => new LocalCache<string[]>((v, ct) => throw new IOException(), s, JsonSerializerFactory.Instance, null, "m").GetAsync("3", false));
			Assert.False(s.Exists("m") || s.Exists("m.version"));
		}

		[Fact]
		public async Task CacheManagerLoadsAMasterTablePerVersion()
		{
			var s = new FolderStorage();
			var versions = new List<string>();
			var m = new CacheManager<GcMaster>((v, ct) => { versions.Add(v); return Task.FromResult(Table("a" + v)); }, JsonSerializerFactory.Instance, null, s, "master");
			Assert.Null(m.GetItem(1));
			await Task.WhenAll(m.Load("1"), m.Load("1"));
			Assert.Equal("a1", m.GetItem(1).Name);
			m.ClearMemory();
			await m.Load("1"); // read back from the storage
			Assert.Equal("a1", m.GetItem(1).Name);
			await m.Load("2");
			Assert.Equal("a2", m.GetItem(1).Name);
			Assert.Equal(new[] { "1", "2" }, versions);
			m.ClearStorage();
			Assert.False(s.Exists("master") || s.Exists("master.version"));
		}

		[Fact]
		public async Task CacheManagerDropsAnOlderVersionAndRetriesAFailedLoad()
		{
			var gate = new TaskCompletionSource<GcMaster[]>();
			var fail = true;
			var m = new CacheManager<GcMaster>((v, ct) => v == "old" ? gate.Task : fail ? throw new IOException() : Task.FromResult(Table(v)), JsonSerializerFactory.Instance, null, new FolderStorage(), "master");
			var old = m.Load("old");
			await Assert.ThrowsAsync<AggregateException>(() => m.Load("new"));
			fail = false;
			await m.Load("new");
			gate.SetResult(Table("old"));
			await Assert.ThrowsAsync<AggregateException>(() => old);
			Assert.Equal("new", m.GetItem(1).Name);
		}

		[Fact]
		public async Task CacheManagerKeepsSharingTheNewerLoadWhenTheOlderOneFails()
		{
			var older = new TaskCompletionSource<GcMaster[]>();
			var newer = new TaskCompletionSource<GcMaster[]>();
			var versions = new List<string>();
			var m = new CacheManager<GcMaster>((v, ct) => { versions.Add(v); return v == "1" ? older.Task : newer.Task; }, JsonSerializerFactory.Instance, null, new FolderStorage(), "master");
			var first = m.Load("1");
			m.Load("2");
			older.SetException(new IOException());
			await Assert.ThrowsAsync<AggregateException>(() => first);
			m.Load("2"); // joins the load still running
			Assert.Equal(new[] { "1", "2" }, versions);
		}

		static Task<object> Post(ApiClientBase c, string method) => c.Post(method, "/" + method, null, typeof(object), typeof(object), true, null, default, null);

		[Fact]
		public async Task DummyJsonClientAnswersFromCannedJson()
		{
			// The second source has no property at all.
			var c = new DummyJsonApiClient(new[] { "[{\"key\":\"GcPing\",\"GcPing\":1},{\"key\":\"Nope\",\"Nope\":{\"a\":[1,2]}}]", "{}" }, new DummyApiClient());
			Assert.Equal(GcPingResponse.Pong, await Post(c, "GcPing"));
			await Assert.ThrowsAsync<NotSupportedException>(() => Post(c, "Nope")); // no NopeResponse type
			Assert.Null(await Post(c, "Other"));
			var fresh = new DummyJsonApiClient("{\"key\":\"GcPing\",\"GcPing\":1}", new DummyApiClient());
			var early = Post(fresh, "GcPing");
			Assert.Equal(GcPingResponse.Pong, await Post(fresh, "GcPing")); // while the first call still parses
			Assert.Equal(GcPingResponse.Pong, await early);
			Assert.Equal(GcPingResponse.Pong, new DummyJsonApiClient("{\"key\":\"GcPing\",\"GcPing\":1}").GetDummy<GcPingResponse>("GcPing"));
		}

		// A tiny HTTP server on 127.0.0.1, answering by path.
		sealed class Server : IDisposable
		{
			readonly HttpListener _listener = new();
			public readonly string Url;

			public Server()
			{
				Url = $"http://127.0.0.1:{DrMasterTests.FreePort()}/";
				_listener.Prefixes.Add(Url);
				_listener.Start();
				Task.Run(async () =>
				{
					while (true)
					{
						var c = await _listener.GetContextAsync();
						_ = Task.Run(async () => { try { await Answer(c.Request, c.Response); } finally { c.Response.Close(); } });
					}
				});
			}

			static async Task Answer(HttpListenerRequest req, HttpListenerResponse res)
			{
				var body = Encoding.UTF8.GetBytes(req.Url.AbsolutePath switch
				{
					"/cookie" => req.Headers["Cookie"] ?? "none",
					"/echo" => req.ContentType + ":" + new StreamReader(req.InputStream).ReadToEnd(),
					_ => "",
				});
				if (req.Url.AbsolutePath == "/cookie") res.Headers.Add("Set-Cookie", "s=1; Path=/");
				if (req.Url.AbsolutePath == "/gzip")
				{
					var ms = new MemoryStream();
					using (var gz = new GZipStream(ms, CompressionMode.Compress)) gz.Write("zipped"u8);
					body = ms.ToArray();
					res.Headers.Add("Content-Encoding", "gzip");
				}
				if (req.Url.AbsolutePath.StartsWith("/status/")) res.StatusCode = int.Parse(req.Url.AbsolutePath[8..]);
				if (req.Url.AbsolutePath == "/slow") await Task.Delay(5000);
				await res.OutputStream.WriteAsync(body);
			}

			public void Dispose() => _listener.Close();
		}

		class ProbeClient(AdaptiveInterval timeout) : WebRequestHttpClient(timeout)
		{
			public IProgress<float> Progress;
			public override Task<byte[]> PostAsync(string url, byte[] content, Dictionary<string, string> headers, CancellationToken ct, IProgress<float> progress)
			{
				Progress = progress;
				return base.PostAsync(url, content, headers, ct, progress);
			}
		}

		static string Text(byte[] b) => Encoding.UTF8.GetString(b);

		[Fact]
		public async Task WebRequestClientKeepsCookiesAndUnzips()
		{
			using var server = new Server();
			var c = new ProbeClient(null);
			Assert.Equal("none", Text(await c.GetAsync(server.Url + "cookie")));
			Assert.Equal("s=1", Text(await c.GetAsync(server.Url + "cookie?again")));
			Assert.Equal("zipped", Text(await c.GetAsync(server.Url + "gzip")));
			var progress = new Progress<float>();
			Assert.Equal("application/json:body", Text(await c.PostAsync(server.Url + "echo", "body", null, default, progress)));
			Assert.Same(progress, c.Progress);
			Assert.Equal("text/plain:x", Text(await c.PostAsync(server.Url + "echo", "x", new Dictionary<string, string> { ["Content-Type"] = "text/plain" })));
		}

		[Fact]
		public async Task WebRequestClientClassifiesErrorsAndWidensTheTimeout()
		{
			using var server = new Server();
			var timeout = new AdaptiveInterval(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(9));
			var c = new WebRequestHttpClient(timeout);
			foreach (var status in new[] { 500, 204 })
			{
				var e = await Assert.ThrowsAsync<HttpClientException>(() => c.PostAsync(server.Url + "status/" + status, "x"));
				Assert.Equal((HttpClientExceptionType.UnexpectedConnection, false), (e.ExceptionType, e.CanRetry));
			}
			Assert.Equal(WebExceptionStatus.ProtocolError, (await Assert.ThrowsAsync<WebException>(() => c.GetAsync(server.Url + "status/500"))).Status);
			var slow = await Assert.ThrowsAsync<HttpClientException>(() => c.PostAsync(server.Url + "slow", "x"));
			Assert.Equal((HttpClientExceptionType.OutOfSignalArea, true, 2.0), (slow.ExceptionType, slow.CanRetry, timeout.Current.TotalSeconds));
			await c.PostAsync(server.Url + "echo", "x");
			Assert.Equal(1, timeout.Current.TotalSeconds);
		}
	}
}
