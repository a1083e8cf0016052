/*
 * Base exception for network client failures; CanRetry stays false unless a constructor sets it.
 */
using System;

#nullable enable

namespace GeneratedCommon.Api
{
    public class NetworkClientException : Exception
    {
        public bool CanRetry { get; }

        public NetworkClientException()
        {
        }

        public NetworkClientException(string message, Exception? innerException = null, bool canRetry = false) : base(message, innerException) => CanRetry = canRetry;
    }
}
