using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace WelneLio.Resource
{
    /// <summary>
    /// Retries failed loads; retryMax 2 means up to 3 attempts in total.
    /// </summary>
    public class RetryableResourceProvider : IResourceProvider
    {
        int _retryMax;
        readonly IResourceProvider _innerProvider;

        public RetryableResourceProvider(IResourceProvider provider, int retryMax)
        {
            _innerProvider = provider;
            _retryMax = retryMax;
        }

        public async Task<T> LoadAsync<T>(string path)
        {
            int retryCount = 0;
            Exception exception;

            do
            {
                try
                {
                    return await _innerProvider.LoadAsync<T>(path);
                }
                catch (Exception e)
                {
                    exception = e;
                    // Cancellation is never retried.
                    if (e is OperationCanceledException)
                    {
                        break;
                    }
                }
            }
            while (++retryCount <= _retryMax);

            // Only the last exception is thrown; earlier ones are lost.
            throw exception;
        }

        public async Task<IEnumerable<T>> LoadAllAsync<T>(string path)
        {
            int retryCount = 0;
            Exception exception;

            do
            {
                try
                {
                    return await _innerProvider.LoadAllAsync<T>(path);
                }
                catch (Exception e)
                {
                    exception = e;

                    if (e is OperationCanceledException)
                    {
                        break;
                    }
                }
            }
            while (++retryCount <= _retryMax);

            throw exception;
        }

        public void Dispose()
        {
            _innerProvider.Dispose();
        }
    }
}
