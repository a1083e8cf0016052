/*
 * Marks a response that carries a base URL string.
 */
#nullable enable

namespace GeneratedCommon
{
    public interface IBaseUrlResponse
    {
        string BaseUrl { get; }
    }
}
