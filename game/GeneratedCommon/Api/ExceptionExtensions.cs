/*
 * Converts an ApplicationError to an exception, and classifies exceptions as retryable timeouts or
 * as errors of type None. An AggregateException qualifies only when every one of its inner
 * exceptions does.
 */
namespace GeneratedCommon.Api
{
    using System;
    using System.Linq;
    using WelneLio.Common;

    public static class ExceptionExtensions
    {
        public static ApplicationException ToException(this ApplicationError error)
        {
            return error == null ? null : new ApplicationException(error);
        }

        /// <summary>
        /// TimeoutExceptionだった場合、リトライして良いものとする。
        /// </summary>
        public static bool IsTimeout(this Exception e)
        {
            // Counts as retryable for a TimeoutException, a NetworkClientException whose CanRetry
            // is true, an ApplicationException of type Retry, or an AggregateException made only
            // of such exceptions.
            return
                e is TimeoutException ||
                e is NetworkClientException ne && ne.CanRetry ||
                e is AggregateException a && a.IsTimeout() ||
                e is ApplicationException ae && ae.Type == ApplicationErrorType.Retry;
        }
        /// <summary>
        /// All is true on an empty collection, so an AggregateException with no inner exceptions
        /// counts as a timeout; the same holds for IsErrorNone.
        /// </summary>
        static bool IsTimeout(this AggregateException a) => a.InnerExceptions.All(x => x.IsTimeout());

        public static bool IsErrorNone(this Exception e)
        {
            return
                e is AggregateException a ? a.IsErrorNone() :
                e is ApplicationException ae && ae.Type == ApplicationErrorType.None;
        }
        static bool IsErrorNone(this AggregateException a) => a.InnerExceptions.All(x => x.IsErrorNone());
    }
}
