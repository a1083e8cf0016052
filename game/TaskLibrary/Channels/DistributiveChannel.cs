/*
 * DispatcherChannel wraps a sender so its handler runs through a chosen synchronization context.
 * DistributiveChannel takes the single handler slot of a Holder-based sender and routes each
 * message to a handler keyed by the message's address, so many receivers share one sender;
 * DistributedChannel registers under one fixed address. A batch is routed element by element and
 * awaited together, keeping responses in message order. HolderExtensions pick or visit messages
 * inside a Holder.
 */
using WelneLio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SystemAsync;

namespace TaskLibrary.Channels {
	public class DispatcherChannel<TMessage, TResponse> : IMessageSender<TMessage, TResponse> {
		public DispatcherChannel(IMessageSender<TMessage, TResponse> sender, SynchronizationContext context = null) {
			// Falls back to the context current at construction time, which may itself be null.
			_context = context ?? SynchronizationContext.Current;
			_inner = sender;
		}

		private IMessageSender<TMessage, TResponse> _inner;
		private SynchronizationContext _context;
		public IDisposable SetHandler(AsyncFunc<TMessage, TResponse> handler)
			=> _inner.SetHandler(async (message, ct) => {
				var response = await _context.PostIfNotCurrentAsync(() => handler(message, ct))
				.ConfigureAwait(false);
				await Task.Delay(1)
				.ConfigureAwait(false);
				return response;
			})
			;
	}

	public class DistributiveChannel<TMessage, TResponse> : IDisposable {
		public DistributiveChannel(IMessageSender<Holder<TMessage>, OptionalHolder<TResponse>> sender) {
			_inner = sender;
			_subscription = sender.SetHandler(async (m, ct) => {
				if (m.Array != null) {
					var array = m.Array;
					var tasks = new Task<TResponse>[array.Length];
					for(int i=0; i<array.Length; ++i) {
						// A message that is not an IDistributiveMessage, or has a null address,
						// goes to the handler stored under int.MinValue.
						var message = array[i] as IDistributiveMessage;
						var handler = GetHandler(message?.Address);
						// A message with no handler gets default in its slot, so responses stay
						// aligned by index: for three messages where only the second has a
						// handler, slots one and three hold default.
						tasks[i] = handler == null ? _defaultTask : handler(array[i], ct);
					}
					var responses = await Task.WhenAll(tasks);
					return new OptionalHolder<TResponse>(responses);
				}
				else {
					var message = m.Value as IDistributiveMessage;
					var handler = GetHandler(message?.Address);
					var response = handler == null ? default(TResponse) : await handler(m.Value, ct);
					return (OptionalHolder<TResponse>)response;
				}
			});
		}

		private IMessageSender<Holder<TMessage>, OptionalHolder<TResponse>> _inner;
		private IDisposable _subscription;
		private Dictionary<int, AsyncFunc<TMessage, TResponse>> _handlers = new Dictionary<int, AsyncFunc<TMessage, TResponse>>();
		private static readonly Task<TResponse> _defaultTask = Task.FromResult<TResponse>(default);

		/// <summary>
		/// A null address maps to int.MinValue, the same key SetHandler uses, so null-address
		/// handlers receive unaddressed messages.
		/// </summary>
		private AsyncFunc<TMessage, TResponse> GetHandler(int? address) => _handlers.TryGetValue(address ?? int.MinValue, out var handler) ? handler : null;
		public IDisposable SetHandler(int? address, AsyncFunc<TMessage, TResponse> handler) {
			var num = address ?? int.MinValue;
			// Assigning through the indexer replaces any existing handler for this address instead
			// of throwing.
			_handlers[num] = handler;
			return Disposable.Create(()=>_handlers.Remove(num));
		}
		public void Dispose() => _handlers.Clear();

		public DistributedChannel GetChannel(int? address) => new DistributedChannel(this, address);

		public struct DistributedChannel : IMessageSender<TMessage, TResponse> {
			private DistributiveChannel<TMessage, TResponse> _parent;
			private int? _address;

			public DistributedChannel(DistributiveChannel<TMessage,TResponse> parent, int? address) {
				_parent = parent;
				_address = address;
			}

			public IDisposable SetHandler(AsyncFunc<TMessage, TResponse> handler) => _parent.SetHandler(_address, handler);
		}
	}
	public static class HolderExtensions {
		public static T GetResponsiveMessage<T>(this Holder<T> h, int address) {
			// In a batch, returns the first message whose address matches, or default if none
			// does; a single value is returned whatever its address.
			return h.Array != null ? h.Array.FirstOrDefault(x=> (x as IDistributiveMessage)?.Address == address) : h.Value;
		}
		public static void Apply<T>(this Holder<T> h, Action<T> action) {
			if (h.Array != null) {
				// OfType drops null entries, so the action sees only non-null batch elements,
				// while a single Value is passed even when null.
				foreach (var x in h.Array.OfType<T>()) action(x);
			}
			else { action(h.Value); }
		}
	}
}
