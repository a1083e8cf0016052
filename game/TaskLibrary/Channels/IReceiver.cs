using System;

namespace TaskLibrary.Channels
{
    /// <summary>
    /// Receives messages and system messages until disposed.
    /// </summary>
    public interface IReceiver<TMessage, TResponse> : IMessageReceiver<TMessage, TResponse>, ISystemMessageReceiver, IDisposable
    {
    }

    /// <summary>
    /// Marks a message whose response is of type <typeparamref name="TResponse"/>.
    /// </summary>
    public interface IResponsiveMessage<TMessage, TResponse>
    {
    }
}
