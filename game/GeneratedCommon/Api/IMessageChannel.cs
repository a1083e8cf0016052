/*
 * Exposes two observable streams of API client messages, one for requests and one for responses.
 */
using System;

#nullable enable

namespace GeneratedCommon.Api
{
    public interface IMessageChannel
    {
        IObservable<ApiClientMessage> Requesting { get; }
        IObservable<ApiClientMessage> Responded { get; }
    }
}
