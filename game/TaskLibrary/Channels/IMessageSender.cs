using System;
using SystemAsync;

namespace TaskLibrary.Channels
{
    /// <summary>
    /// Defines methods for sending messages.
    /// </summary>
    /// <typeparam name="TMessage">The type of messages to send. All sent messages must be of this type or a subtype.</typeparam>
    /// <typeparam name="TResponse">The type of response expected when sending messages. All responses must be of this type or a subtype.</typeparam>
    public interface IMessageSender<TMessage, TResponse>
    {
        /// <summary>
        /// Installs the handler that answers sent messages; disposing the returned object removes
        /// it.
        /// </summary>
        IDisposable SetHandler(AsyncFunc<TMessage, TResponse> handler);
    }
}
