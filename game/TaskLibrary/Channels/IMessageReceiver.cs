using System.Threading;
using System.Threading.Tasks;
using SystemAsync;

namespace TaskLibrary.Channels
{
    /// <summary>
    /// Defines methods for receiving messages.
    /// </summary>
    /// <typeparam name="TMessage">The type of messages to send. All sent messages must be of this type or a subtype.</typeparam>
    /// <typeparam name="TResponse">The type of response expected when sending messages. All responses must be of this type or a subtype.</typeparam>
    public interface IMessageReceiver<TMessage, TResponse>
    {
        /// <summary>
        /// Answers one message; the token lets the caller cancel waiting for the response.
        /// </summary>
        Task<TResponse> Receive(TMessage message, CancellationToken ct);
    }
}
