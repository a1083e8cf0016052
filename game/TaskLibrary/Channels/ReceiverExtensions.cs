/*
 * Sends typed messages into receivers and connects senders to receivers. The responsive sends cast
 * a message that declares its response type to the receiver's base message type, await Receive,
 * and narrow the base response to the declared type; the Holder forms wrap one message or a batch
 * and unpack the OptionalHolder. SetHandler links a sender to a receiver so messages, system
 * messages and completion pass through.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WelneLio;
using SystemAsync;

namespace TaskLibrary.Channels {
	public static class ReceiverExtensions {
		public static Task SendAsync<TMessage, TResponse>(this IMessageReceiver<TMessage, TResponse> receiver, TMessage message, CancellationToken ct = default) {
			return receiver.Receive(message, ct);
		}
		
		public static async Task<TResponse> SendResponsiveAsync<TMessageBase, TResponseBase, TMessage, TResponse>(this IMessageReceiver<TMessageBase, TResponseBase> receiver, IResponsiveMessage<TMessage, TResponse> message, CancellationToken ct = default)
			where TResponse : TResponseBase
			where TMessage : TMessageBase
		{
			// A direct cast: a response of another type throws InvalidCastException instead of
			// yielding an empty result.
			return (TResponse)(await receiver.Receive((TMessage)message, ct));
		}

		public static async Task<Optional<TResponse>> SendResponsiveAsync<TMessageBase, TResponseBase, TMessage, TResponse>(this IMessageReceiver<Holder<TMessageBase>, OptionalHolder<TResponseBase>> receiver, IResponsiveMessage<TMessage, TResponse> message, CancellationToken ct = default) 
			where TResponse: class, TResponseBase
			where TMessage : TMessageBase
		{
			// The double cast views the message as its declared type, then as the base type, which
			// converts to a single-value Holder.
			var responseBase = await receiver.Receive((TMessageBase)(TMessage)message, ct);
			return Optional.Downcast<TResponseBase, TResponse>(responseBase.OptionalValue);
		}

		public static async Task<OptionalArray<TResponse>> SendResponsiveAsync<TMessageBase, TResponseBase, TMessage, TResponse>(this IMessageReceiver<Holder<TMessageBase>, OptionalHolder<TResponseBase>> receiver, IEnumerable<IResponsiveMessage<TMessage, TResponse>> messages, CancellationToken ct = default) 
			where TMessage : TMessageBase
			where TResponse : class, TResponseBase
		{
			// The whole batch goes in one Holder array, so the receiver gets one Receive call for
			// all messages.
			var m = new Holder<TMessageBase>(messages.Cast<TMessageBase>().ToArray());
			var responseBase = await receiver.Receive(m, ct);
			return Optional.Downcast<TResponseBase, TResponse>(responseBase.OptionalArray);
		}

		public static IDisposable SetHandler<TMessage, TResponse>(this ISender<TMessage, TResponse> sender, IReceiver<TMessage, TResponse> receiver) {
			var h1 = sender.SetHandler((m, ct) => receiver.Receive(m, ct));
			var h2 = sender.SubscribeSystemMessage(receiver.ReceiveSystemMessage);
			// When the sender completes, the receiver is disposed synchronously on the completing
			// thread; disposing the returned token does not undo this link.
			sender.Completed.ContinueWith(_=> receiver.Dispose(), TaskContinuationOptions.ExecuteSynchronously);
			return new Disposables(h1, h2);
		}
		public static IDisposable SetHandler<TMessage, TResponse>(this IMessageSender<TMessage, TResponse> sender, IMessageReceiver<TMessage, TResponse> receiver) {
			// The message-sender form links only the main handler, as it has no system messages or
			// completion to forward.
			return sender.SetHandler((m, ct) => receiver.Receive(m, ct));
		}

		private struct Disposables : IDisposable {
			IDisposable _first;
			IDisposable _second;

			public Disposables(IDisposable first, IDisposable second) {
				_first = first;
				_second = second;
			}
			public void Dispose() {
				// Disposes the handler link first, then the system-message subscription.
				_first.Dispose();
				_second.Dispose();
			}
		}
	}
}
