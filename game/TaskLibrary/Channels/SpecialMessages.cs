/*
 * System messages travel beside normal messages through ReceiveSystemMessage. A
 * BufferedDistributionScope sends the begin marker for a message type when created and the
 * matching end marker when disposed, so a using block brackets a stretch of sends for that type.
 * Each marker is built once per type in a generic static class, so receivers get the same instance
 * for the same type every time.
 */
using SystemAsync;
using System;

namespace TaskLibrary.Channels {
	public abstract class SystemMessage {
		protected SystemMessage() { }
	}

	public class BeginBufferedDistribution : SystemMessage {
		public Type MessageType { get; }
		public BeginBufferedDistribution(Type messageType) {
			MessageType = messageType;
		}

		private static class Cache<T> {
			public static readonly BeginBufferedDistribution Instance = new BeginBufferedDistribution(typeof(T));
		}
		public static BeginBufferedDistribution GetInstance<T>() => Cache<T>.Instance;
	}

	public class EndBufferedDistribution : SystemMessage {
		public Type MessageType { get; }
		public EndBufferedDistribution(Type messageType) {
			MessageType = messageType;
		}
		private static class Cache<T> {
			public static readonly EndBufferedDistribution Instance = new EndBufferedDistribution(typeof(T));
		}
		public static EndBufferedDistribution GetInstance<T>() => Cache<T>.Instance;
	}

	public static class BufferedDistributionExtensions {
		public static BufferedDistributionScope<TMessage> BeginBufferedDistributionScope<TMessage>(this ISystemMessageReceiver r) => new BufferedDistributionScope<TMessage>(r);
		public struct BufferedDistributionScope<TMessage> : IDisposable {
			ISystemMessageReceiver _r;
			public BufferedDistributionScope(ISystemMessageReceiver r) {
				_r = r;
				r.ReceiveSystemMessage(BeginBufferedDistribution.GetInstance<TMessage>());
			}

			public void Dispose() {
				_r.ReceiveSystemMessage(EndBufferedDistribution.GetInstance<TMessage>());
			}
		}
	}
}
