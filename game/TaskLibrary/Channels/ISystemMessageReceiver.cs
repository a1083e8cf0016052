namespace TaskLibrary.Channels
{
    /// <summary>
    /// Defines methods for receiving system messages.
    /// </summary>
    public interface ISystemMessageReceiver
    {
        /// <summary>
        /// Delivers a system message without awaiting or returning a result.
        /// </summary>
        void ReceiveSystemMessage(SystemMessage message);
    }
}
