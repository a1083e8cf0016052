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

        public Task<T> LoadAsync<T>(string path)
        {
            // Null from the inner provider means "not found" and is passed through.
            var task = _innerProvider.LoadAsync<T>(path);
            return task == null ? null : LoadAsync<T>(path, task);
        }

        async Task<T> LoadAsync<T>(string path, Task<T> task)
        {
            int retryCount = 0;
            Exception exception;

            do
            {
                try
                {
                    return await (task ?? _innerProvider.LoadAsync<T>(path));
                }
                catch (Exception e)
                {
                    exception = e;
                    task = null;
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

        public Task<IEnumerable<T>> LoadAllAsync<T>(string path)
        {
            // Null from the inner provider means "not found" and is passed through.
            var task = _innerProvider.LoadAllAsync<T>(path);
            return task == null ? null : LoadAllAsync<T>(path, task);
        }

        async Task<IEnumerable<T>> LoadAllAsync<T>(string path, Task<IEnumerable<T>> task)
        {
            int retryCount = 0;
            Exception exception;

            do
            {
                try
                {
                    return await (task ?? _innerProvider.LoadAllAsync<T>(path));
                }
                catch (Exception e)
                {
                    exception = e;
                    task = null;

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
