using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SystemAsync;
using TaskLibrary.Channels;
using WelneLio;
using Xunit;

namespace DotRike.Tests
{
	public class ChannelTests
	{
		class Ping : IResponsiveMessage<Ping, Pong>, IDistributiveMessage
		{
			public int Address { get; set; }
			public int N;
		}
		class Pong { public int N; }
		class Other { }

		[Fact]
		public async Task SingleChannelRoundTripAndLifecycle()
		{
			var c = Channel.CreateSingle<int, string>();
			var handle = c.SetHandler((m, ct) => Task.FromResult($"#{m}"));
			Assert.Equal("#3", await c.Receive(3, default));
			Assert.Equal(1, c.SequenceNumber);
			SystemMessage seen = null;
			c.SubscribeSystemMessage(m => seen = m);
			using (c.BeginBufferedDistributionScope<int>())
				Assert.IsType<BeginBufferedDistribution>(seen);
			Assert.Same(EndBufferedDistribution.GetInstance<int>(), seen);
			handle.Dispose();
			Assert.Null(await c.Receive(4, default));
			Assert.False(c.Completed.IsCompleted);
			c.Dispose();
			Assert.True(c.Completed.IsCompleted);
		}

		[Fact]
		public async Task ADisposedSenderDisposesItsLinkedReceiver()
		{
			var sender = Channel.CreateSingle<int, string>();
			var receiver = Channel.CreateSingle<int, string>();
			var got = new List<int>();
			receiver.SetHandler((m, ct) => { got.Add(m); return Task.FromResult(""); });
			sender.AsSender().SetHandler(receiver.AsReceiver());
			await sender.SendAsync(1);
			sender.Dispose();
			Assert.Equal(new[] { 1 }, got);
			Assert.True(receiver.Completed.IsCompleted);
		}

		[Fact]
		public async Task HandlerErrorsAndCancellationReachTheSender()
		{
			var c = Channel.CreateSingle<int, int>();
			c.SetHandler((m, ct) => m < 0 ? throw new ArgumentException("negative") : Task.Delay(-1, ct).ContinueWith(_ => m, ct));
			await Assert.ThrowsAsync<ArgumentException>(() => c.Receive(-1, default));
			using var cts = new CancellationTokenSource();
			var pending = c.Receive(1, cts.Token);
			cts.Cancel();
			await Assert.ThrowsAnyAsync<OperationCanceledException>(() => pending);
		}

		[Fact]
		public async Task RecordedResponsesReplayBeforeTheLiveHandler()
		{
			var recorded = new List<MessageResult<int, int>>();
			var live = new HookableChannel<int, int>(InvocationMode.Sequential);
			live.SetHandler((m, ct) => Task.FromResult(m * 10));
			var recording = live.Record(recorded);
			await live.Receive(1, default);
			await live.Receive(2, default);
			recording.Dispose();
			await live.Receive(3, default);
			Assert.Equal(new[] { 10, 20 }, recorded.ConvertAll(x => x.Response));
			Assert.Equal(2, recorded[1].SequenceNumber);

			var gate = new TaskCompletionSource<int>();
			var overlapped = new List<MessageResult<int, int>>();
			var slow = new HookableChannel<int, int>();
			slow.SetHandler((m, ct) => m == 1 ? gate.Task : Task.FromResult(m));
			slow.Record(overlapped);
			var firstReceive = slow.Receive(1, default);
			await slow.Receive(2, default);
			gate.SetResult(1);
			await firstReceive;
			Assert.Equal(new[] { 2, 1 }, overlapped.ConvertAll(x => x.SequenceNumber));

			var replay = new ReplicableChannel<int, int>(recorded.ConvertAll(x => x.Response + 1));
			replay.SetHandler((m, ct) => Task.FromResult(-m));
			Assert.Equal(11, await replay.Receive(100, default));
			Assert.Equal(21, await replay.Receive(100, default));
			Assert.Equal(-100, await replay.Receive(100, default));
		}

		[Fact]
		public async Task DistributiveChannelRoutesByAddress()
		{
			var c = Channel.CreateParallel<object, Pong>();
			var d = c.Distribute();
			d.GetChannel(1).SetHandler((m, ct) => Task.FromResult(new Pong { N = ((Ping)m).N + 100 }));
			d.GetChannel(2).SetHandler((m, ct) => Task.FromResult(new Pong { N = ((Ping)m).N + 200 }));
			var batch = new Holder<object>(new object[] { new Ping { Address = 2, N = 1 }, new Ping { Address = 1, N = 2 }, new Other() });
			var responses = await c.Receive(batch, default);
			Assert.Equal(201, responses.OptionalArray.Array[0].N);
			Assert.Equal(102, responses.OptionalArray.Array[1].N);
			Assert.Null(responses.OptionalArray.Array[2]);

			var one = await c.WithCancel(default).SendResponsiveAsync<object, Pong, Ping, Pong>(new Ping { Address = 1, N = 5 });
			Assert.True(one.HasValue);
			Assert.Equal(105, one.Value.N);
			var many = await c.SendResponsiveAsync<object, Pong, Ping, Pong>(new[] { new Ping { Address = 2, N = 7 } });
			Assert.Equal(207, many.Array[0].N);
		}

		[Fact]
		public async Task TypedSwitchAndDispatchOnAContext()
		{
			var handled = new List<string>();
			var c = Channel.CreateSingle<object, object>();
			var context = new QueueContext();
			c.ObserveOn(context).SetHandler(TypedAsyncFunc<object, object>.Switch(
				TypedAsyncFunc<object, object>.Case<Ping, Pong>((p, ct) => Task.FromResult(new Pong { N = p.N * 2 })),
				TypedAsyncFunc<object, object>.Case<Other>((o, ct) => { handled.Add("other"); return Task.CompletedTask; })));
			var pending = c.Receive(new Ping { N = 4 }, default);
			Assert.False(pending.IsCompleted);
			context.RunAll();
			Assert.Equal(8, ((Pong)await pending).N);
			var other = c.Receive(new Other(), default);
			context.RunAll();
			Assert.Null(await other);
			Assert.Equal(new[] { "other" }, handled);
			var unknown = c.Receive("text", default);
			context.RunAll();
			Assert.Null(await unknown);
		}

		/// <summary>A context whose posts wait until the test runs them.</summary>
		class QueueContext : SynchronizationContext
		{
			readonly Queue<(SendOrPostCallback, object)> _queue = new();
			public override void Post(SendOrPostCallback d, object state) { lock (_queue) _queue.Enqueue((d, state)); }
			public void RunAll()
			{
				for (int i = 0; i < 200; ++i)
				{
					(SendOrPostCallback d, object s) item;
					lock (_queue) { if (_queue.Count == 0) { Thread.Sleep(5); continue; } item = _queue.Dequeue(); }
					item.d(item.s);
					return;
				}
			}
		}
	}
}
