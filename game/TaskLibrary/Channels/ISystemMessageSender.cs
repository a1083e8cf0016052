using System;

namespace TaskLibrary.Channels
{
    /// <summary>
    /// Defines methods for sending system messages.
    /// </summary>
    public interface ISystemMessageSender
    {
        /// <summary>
        /// Disposing the returned object ends the subscription.
        /// </summary>
        IDisposable SubscribeSystemMessage(Action<SystemMessage> handler);
    }
}
