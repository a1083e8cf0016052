/*
 * Pairs a receiver of Holder messages and OptionalHolder responses with a cancellation token, so
 * later sends need not pass the token each time. WithCancel builds the pair. The SendAsync and
 * SendResponsiveAsync extensions unwrap it and forward the message and token to the matching
 * ReceiverExtensions methods.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using WelneLio;
using SystemAsync;

namespace TaskLibrary.Channels {
	public struct CancellableReceiver<TMessage, TResponse> {
		public IReceiver<Holder<TMessage>, OptionalHolder<TResponse>> Receiver { get; }
		public CancellationToken CancellationToken { get; }

		public CancellableReceiver(IReceiver<Holder<TMessage>, OptionalHolder<TResponse>> receiver, CancellationToken cancellationToken) {
			Receiver = receiver;
			CancellationToken = cancellationToken;
		}
	}
	
	public static class CancellableChannel {
		public static CancellableReceiver<TMessage, TResponse> WithCancel<TMessage, TResponse>(this IReceiver<Holder<TMessage>, OptionalHolder<TResponse>> receiver, CancellationToken ct) 
			=> new CancellableReceiver<TMessage, TResponse>(receiver, ct);

		public static Task SendAsync<TMessageBase, TMessage, TResponse>(this CancellableReceiver<TMessageBase, TResponse> receiver, TMessage message) where TMessage : TMessageBase
			=> receiver.Receiver.SendAsync<Holder<TMessageBase>, OptionalHolder<TResponse>>((TMessageBase)message, receiver.CancellationToken);

		public static Task<Optional<TResponse>> SendResponsiveAsync<TMessageBase, TResponseBase, TMessage, TResponse>(this CancellableReceiver<TMessageBase, TResponseBase> receiver, IResponsiveMessage<TMessage, TResponse> message)
			where TMessage : TMessageBase
			where TResponse : class, TResponseBase
			=> receiver.Receiver.SendResponsiveAsync<TMessageBase, TResponseBase, TMessage, TResponse>(message, receiver.CancellationToken);

		/// <summary>
		/// Forwards a batch; the receiver extension packs all messages into one Holder array and
		/// sends them as a single Receive call.
		/// </summary>
		public static Task<OptionalArray<TResponse>> SendResponsiveAsync<TMessageBase, TResponseBase, TMessage, TResponse>(this CancellableReceiver<TMessageBase, TResponseBase> receiver, IEnumerable<IResponsiveMessage<TMessage, TResponse>> messages)
			where TMessage : TMessageBase
			where TResponse : class, TResponseBase 
			=> receiver.Receiver.SendResponsiveAsync(messages, receiver.CancellationToken);
	}
}
