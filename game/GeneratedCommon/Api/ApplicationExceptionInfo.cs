/*
 * Flattens an exception tree into one entry per leaf. Decompose walks the tree, and Create turns
 * each leaf into an ApplicationExceptionInfo when a type can be found for it.
 */
namespace GeneratedCommon.Api
{
    using System;
    using System.Collections.Generic;
    using WelneLio.Common;

    public class ApplicationExceptionInfo
    {
        public ApplicationErrorType Type { get; }
        public string Message { get; }
        public string OriginalMessage { get; }
        public string StackTrace { get; }

        ApplicationExceptionInfo(ApplicationErrorType type, string message, string originalMessage, string stacktrace)
        {
            Type = type;
            Message = message;
            OriginalMessage = originalMessage;
            StackTrace = stacktrace;
        }

        /// <summary>
        /// For an ApplicationException principal, its own Type and Message are used. Any other
        /// principal is passed to getCustomMessage, and the entry is skipped when that returns null
        /// or Type 0, the value no enum member uses.
        /// </summary>
        public static IEnumerable<ApplicationExceptionInfo> Create(Exception ex, Func<Exception, ApplicationError> getCustomMessage)
        {
            foreach (var (principal, message, stacktrace) in Decompose(ex))
            {
                if (principal is ApplicationException a)
                {
                    yield return new ApplicationExceptionInfo(a.Type, a.Message, message, stacktrace);
                    continue;
                }

                var error = getCustomMessage(principal);

                if (error is null || error.Type == 0) continue;

                yield return new ApplicationExceptionInfo(error.Type, error.Message, message, stacktrace);
            }
        }

        /// <summary>
        /// Each level puts its own message before its parent's, and its own stack trace, headed by
        /// "* TypeName", before its parent's. An AggregateException fans out into all of its inner
        /// exceptions. A plain chain of inner exceptions yields its outermost exception as the
        /// principal, paired with the leaf's accumulated text. Example: an AggregateException
        /// wrapping X, where X wraps Y, yields (X, "Y\r\nX\r\nAgg\r\n", ...).
        /// </summary>
        public static IEnumerable<(Exception, string, string)> Decompose(Exception ex, string parentMessage = null, string parentStackTrace = null)
        {
            string ms = ex.Message + "\r\n" + parentMessage;
            string st =
                $"* {ex.GetType().Name}\r\n" +
                ex.StackTrace.Demystify() + "\r\n" + parentStackTrace;

            if (ex is AggregateException a)
            {
                foreach (var i in a.InnerExceptions)
                    foreach (var x in Decompose(i, ms, st))
                        yield return x;
            }
            else
            {
                var child = ex.InnerException;

                if (child != null)
                {
                    foreach (var p in Decompose(child, ms, st))
                        yield return (ex, p.Item2, p.Item3);
                }
                else
                {
                    yield return (ex, ms, st);
                }
            }
        }
    }
}
