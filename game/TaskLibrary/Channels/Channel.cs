/*
 * Channel is a point-to-point link: one main handler answers each message, system messages go to
 * any number of subscribers, and Completed finishes when the channel is disposed. Receive numbers
 * each message, awaits Handle and then AfterHandle, which subclasses override to supply responses
 * or run hooks. The static Channel class creates channels, views them as sender or receiver, wraps
 * senders for dispatching or address routing, and records the post-handle results of a
 * HookableChannel.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Threading;
using SystemAsync;
using WelneLio;

namespace TaskLibrary.Channels {
	public static class Channel {
		public static Channel<TMessage, TResponse> CreateSingle<TMessage, TResponse>()
			=> new Channel<TMessage, TResponse>();

		/// <summary>
		/// Parallel channels carry a Holder, holding one value or an array, and answer with
		/// OptionalHolder; DistributiveChannel and the batch sends use this shape.
		/// </summary>
		public static Channel<Holder<TMessage>, OptionalHolder<TResponse>> CreateParallel<TMessage, TResponse>()
			=> new Channel<Holder<TMessage>, OptionalHolder<TResponse>>();

		public static ISender<TMessage, TResponse> AsSender<TMessage, TResponse>(this Channel<TMessage, TResponse> c) => c;
		public static IReceiver<TMessage, TResponse> AsReceiver<TMessage, TResponse>(this Channel<TMessage, TResponse> c) => c;

		public static DispatcherChannel<TMessage,TResponse> ObserveOn<TMessage, TResponse>(this ISender<TMessage, TResponse> sender, SynchronizationContext context = null)
			=> new DispatcherChannel<TMessage, TResponse>(sender, context);

		public static DistributiveChannel<TMessage, TResponse> Distribute<TMessage, TResponse>(this IMessageSender<Holder<TMessage>, OptionalHolder<TResponse>> sender)
			=> new DistributiveChannel<TMessage, TResponse>(sender);

		/// <summary>
		/// Appends each handled message with its sequence number and response; disposing the
		/// returned token stops recording.
		/// </summary>
		public static IDisposable Record<TMessage, TResponse>(this HookableChannel<TMessage, TResponse> sender, IList<MessageResult<TMessage, TResponse>> responses) {
			return sender.Subscribe((p, ct) => {
				responses.Add(p);
				return Task.CompletedTask;
			});
		}
		public static IDisposable Record<TMessage, TResponse>(this HookableChannel<TMessage, TResponse> sender, Action<MessageResult<TMessage, TResponse>> addResponse) {
			return sender.Subscribe((p, ct) => {
				addResponse(p);
				return Task.CompletedTask;
			});
		}
	}
	public class Channel<TMessage, TResponse> : IReceiver<TMessage, TResponse>, ISender<TMessage, TResponse> {
		/// <summary>
		/// The counter rises before handling, so Handle sees this message's number, and AfterHandle
		/// is handed it even when a later message came in meanwhile: the first message sees 1.
		/// </summary>
		public async Task<TResponse> Receive(TMessage message, CancellationToken ct) {
			var sequenceNumber = ++SequenceNumber;
			var response = await Handle(message, ct);
			await AfterHandle(sequenceNumber, message, response, ct);
			return response;
		}
		public int SequenceNumber { get; private set; }
		
		private AsyncFunc<TMessage, TResponse> _mainHandler;
		/// <summary>
		/// With no handler set, the response is default(TResponse), taken from one cached completed
		/// task.
		/// </summary>
		protected virtual Task<TResponse> Handle(TMessage message, CancellationToken ct) => _mainHandler is AsyncFunc<TMessage, TResponse> handler ? handler(message, ct) : _default;
		private static readonly Task<TResponse> _default = Task.FromResult<TResponse>(default);

		protected virtual Task AfterHandle(int sequenceNumber, TMessage message, TResponse response, CancellationToken ct) => Task.CompletedTask;

		/// <summary>
		/// Only one main handler is held: a new one replaces the old, and the returned token sets
		/// the field to null on dispose.
		/// </summary>
		public IDisposable SetHandler(AsyncFunc<TMessage, TResponse> handler) {
			_mainHandler = handler;
			return Disposable.Create(()=> _mainHandler = null);
		}

		private Action<SystemMessage> _systemHandlers;
		public void ReceiveSystemMessage(SystemMessage message) {
			_systemHandlers?.Invoke(message);
		}
		public IDisposable SubscribeSystemMessage(Action<SystemMessage> handler) {
			// Delegate combination: adding the same handler twice makes it run twice, and each
			// dispose removes one occurrence.
			_systemHandlers += handler;
			return Disposable.Create(() => _systemHandlers -= handler);
		}

		public virtual void Dispose() {
			// TrySetResult lets Dispose run more than once without throwing; continuations on
			// Completed, such as the receiver disposal linked in ReceiverExtensions, are triggered
			// here.
			_completed.TrySetResult(null);
			_mainHandler = null;
			_systemHandlers = null;
		}

		private TaskCompletionSource<object> _completed = new TaskCompletionSource<object>();
		public Task Completed => _completed.Task;
	}
}
