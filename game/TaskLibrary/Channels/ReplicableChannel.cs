/*
 * ReplicableChannel answers messages by position from a list of stored responses and passes the
 * rest to the normal handler.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace TaskLibrary.Channels {
	public struct RecordedResponse<TResponse> {
		public int SequenceNumber { get; }
		public TResponse Response { get; }

		public RecordedResponse(int sequenceNumber, TResponse response) {
			SequenceNumber = sequenceNumber;
			Response = response;
		}
	}

	public class ReplicableChannel<TMessage, TResponse> : HookableChannel<TMessage, TResponse> {
		private List<TResponse> _responses;
		public ReplicableChannel(List<TResponse> responses, InvocationMode mode = InvocationMode.Parallel) : base(mode) {
			_responses = responses;
		}
		protected override Task<TResponse> Handle(TMessage message, CancellationToken ct) {
			// Receive has already raised SequenceNumber, so the first message reads index 0; with
			// three stored responses, messages 1 to 3 get them and message 4 goes to the handler.
			// A null list sends every message to the handler.
			var seqkence = SequenceNumber -1;
			return _responses?.Count > seqkence
				? Task.FromResult(_responses[seqkence])
				: base.Handle(message, ct);
		}
	}
}
