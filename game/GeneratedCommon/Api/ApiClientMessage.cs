#nullable enable

namespace GeneratedCommon.Api
{
    /// <summary>
    /// The item of IMessageChannel's Requesting and Responded streams: one API call.
    /// </summary>
    public class ApiClientMessage
    {
    }
}
