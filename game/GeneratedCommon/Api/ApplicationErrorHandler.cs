namespace GeneratedCommon.Api
{
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Tells an error response from a normal one and turns it into an exception. The two checks
    /// come as delegates, or a subclass overrides them (and passes null).
    /// </summary>
    public abstract class ApplicationErrorHandler
    {
        readonly Func<byte[], bool> _hasError;
        readonly Func<byte[], Exception> _toException;

        protected ApplicationErrorHandler(Func<byte[], bool> hasError, Func<byte[], Exception> toException, Func<ConfirmRetryArg, Task<bool>> confirmRetryAsync)
        {
            _hasError = hasError;
            _toException = toException;
            ConfirmRetryAsync = confirmRetryAsync;
        }

        /// <summary>
        /// Asks whether a failed call is to be tried again.
        /// </summary>
        public Func<ConfirmRetryArg, Task<bool>> ConfirmRetryAsync { get; }

        public virtual bool HasError(byte[] response) => _hasError(response);

        public virtual Exception ToException(byte[] error) => _toException(error);
    }

    /// <summary>
    /// The failure a retry is asked about.
    /// </summary>
    public class ConfirmRetryArg
    {
        public ConfirmRetryArg(Exception exception) => Exception = exception;

        public Exception Exception { get; }
    }
}
