using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TaskStateMachine;
using Xunit;

namespace DotRike.Tests
{
	public class NavStateMachineTests
	{
		[Fact]
		public async Task StatesPushPopAndCloseWithTheStackPublished()
		{
			var sm = new StateMachine();
			var stacks = new List<string>();
			sm.StateChanged.Subscribe(s => stacks.Add(string.Join(",", s)));
			var visits = 0;
			sm.Add(1, ct => Task.FromResult<TransitionKey>(visits++ == 0 ? 2 : 0));
			sm.Add(2, async ct => { await Task.Yield(); return TransitionKey.PageBack; });

			Assert.Null(await sm.RunAsync(CancellationToken.None, null, 0, null));
			Assert.Equal(new[] { "1", "1,2", "1" }, stacks);

			// A later run starts from a stack handed in; popping the last state also ends it.
			stacks.Clear();
			Assert.Null(await sm.RunAsync(CancellationToken.None, new[] { 2 }, 0, null));
			Assert.Equal(new[] { "2" }, stacks);
		}

		[Fact]
		public async Task AGroupKeyEndsTheRunAndCancellationStopsIt()
		{
			var sm = new StateMachine();
			sm.Add(1, ct => Task.FromResult(TransitionKey.ToGroup("shop")));
			Assert.Equal("shop", (await sm.RunAsync(CancellationToken.None, null, 0, null)).Key);

			var cts = new CancellationTokenSource();
			var waiting = new StateMachine();
			waiting.Add(1, async ct => { await Task.Delay(-1, ct); return 0; });
			var run = waiting.RunAsync(cts.Token, null, 0, null);
			cts.Cancel();
			await Assert.ThrowsAnyAsync<OperationCanceledException>(() => run);
		}

		[Fact]
		public async Task TransitFirstKeyWinsAndTheOthersAreCancelled()
		{
			var loser = new TaskCompletionSource<bool>();
			var t = new Transition();
			t.Add(Transition.Item(async ct => { ct.Register(() => loser.TrySetResult(true)); await Task.Delay(-1, ct); return 1; }));
			t.Add(Transition.Item(async ct => { await Task.Yield(); return 5; }));

			Assert.Equal((TransitionKey)5, await t.Transit(CancellationToken.None));
			Assert.True(await loser.Task);
		}
	}
}
