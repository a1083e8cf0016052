/*
 * Extends Channel with post-handle subscribers: after each message is handled, every subscriber
 * receives a MessageResult with its sequence number, message and response, run sequentially or in
 * parallel per the InvocationMode fixed at construction. Subscribers live in a lock-free
 * AsyncActionList, and disposing the channel drops them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Threading;
using SystemAsync;

namespace TaskLibrary.Channels {
	public struct MessageResult<TMessage, TResponse> {
		public int SequenceNumber;
		public TMessage Message;
		public TResponse Response;

		public MessageResult(int sequenceNumber, TMessage message, TResponse response) {
			SequenceNumber = sequenceNumber;
			Message = message;
			Response = response;
		}
	}

	public class HookableChannel<TMessage, TResponse> : Channel<TMessage, TResponse> {
		private AsyncActionList<MessageResult<TMessage, TResponse>> _postHandlers;
		public InvocationMode InvocationMode { get; }
		public HookableChannel(InvocationMode mode = InvocationMode.Parallel) {
			this.InvocationMode = mode;
		}

		protected override Task AfterHandle(int sequenceNumber, TMessage message, TResponse response, CancellationToken ct) {
			// Copying the struct snapshots the array reference, so a subscriber added during this
			// call first sees the next message.
			var handlers = _postHandlers;
			return handlers.HasAny
				? handlers.InvokeAsync(InvocationMode, new MessageResult<TMessage, TResponse>(sequenceNumber, message, response), ct)
				: Task.CompletedTask;
		}

		public IDisposable Subscribe(AsyncAction<MessageResult<TMessage, TResponse>> handler) {
			_postHandlers.Add(handler);
			return Disposable.Create(() => _postHandlers.Remove(handler));
		}
		public override void Dispose() {
			base.Dispose();
			// Runs after base.Dispose, so continuations on Completed fire before the hooks are
			// cleared.
			_postHandlers.Dispose();
		}
	}
}
