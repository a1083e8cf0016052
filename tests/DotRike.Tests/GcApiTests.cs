using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Api;
using GeneratedCommon.Logging;
using Xunit;

namespace DotRike.Tests
{
	public class GcApiTests
	{
		class EchoClient : ApiClientBase
		{
			protected override Task<object> GetInternal(string url, Type responseType, bool isSecure, Dictionary<string, string> headers, CancellationToken ct, IProgress<float> progress)
				=> Task.FromResult<object>("get:" + url);
			protected override Task<object> PostInternal(string methodName, string relativeUrl, object request, Type requestType, Type responseType, bool isSecure, Dictionary<string, string> headers, CancellationToken ct, IProgress<float> progress)
				=> Task.FromResult<object>("post:" + methodName);
		}

		static Task<object> Post(ApiClientBase c, string method, object req) => c.Post(method, "/" + method, req, typeof(int), typeof(string), true, null, default, null);

		[Fact]
		public async Task DummyClientAnswersItsMethodsAndForwardsTheRest()
		{
			var c = new DummyApiClient(new EchoClient());
			c.AddDummyLogic("Login", (arg, at, rt) => Task.FromResult<object>("first"));
			c.AddDummyLogic("Login", (arg, at, rt) => Task.FromResult<object>($"dummy:{arg}:{rt.Name}"));
			Assert.True(c.HasDummyLogin("Login"));
			Assert.Equal("dummy:7:String", await Post(c, "Login", 7));
			Assert.Equal("post:Other", await Post(c, "Other", 1));
			Assert.Equal("get:/x", await c.Get("/x", typeof(string), false, null, default, null));
			Assert.Null(await Post(new RecursiveApiClient(null), "Other", 1));
		}

		[Fact]
		public void LoggersWriteToConsoleAndFiles()
		{
			var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "app");
			var nl = Environment.NewLine;
			using (var f = new FileLogger(path)) f.Log(LogLevel.Warning, "a");
			using (var f = new FileLogger(path)) f.Log(LogLevel.Error, "b");
			Assert.Equal($"Warning a{nl}Error b{nl}", File.ReadAllText(path + ".log"));
			using (var f = new FilteredFileLogger(path))
			{
				f.Log(LogLevel.Debug, "net sent");
				f.Log(LogLevel.Debug, "net again");
				f.Log(LogLevel.Debug, "plain");
			}
			Assert.Equal($"sent{nl}again{nl}", File.ReadAllText(path + ".Debug.net.log"));
			Assert.Equal($"plain{nl}", File.ReadAllText(path + ".Debug..log"));
			var console = Console.Out;
			var sw = new StringWriter();
			Console.SetOut(sw);
			try { ((ILogger)default(ConsoleLogger)).Log(LogLevel.Trace, "hello console"); }
			finally { Console.SetOut(console); }
			Assert.Contains("hello console", sw.ToString());
		}
	}
}
