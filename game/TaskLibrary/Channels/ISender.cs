using System.Threading.Tasks;

namespace TaskLibrary.Channels
{
    /// <summary>
    /// Defines methods for receiving messages and sending responses to them.
    /// </summary>
    /// <typeparam name="TMessage">The type of messages to send. All sent messages must be of this type or a subtype.</typeparam>
    /// <typeparam name="TResponse">The type of response expected when sending messages. All responses must be of this type or a subtype.</typeparam>
    public interface ISender<TMessage, TResponse> : ISystemMessageSender, IMessageSender<TMessage, TResponse>
    {
        /// <summary>
        /// Gets a <see cref="Task"/> that will complete when communications (receiving) are no longer needed as this node is 
        /// being shut down when normalizing the task flow.
        /// </summary>
        Task Completed { get; }
    }
}
