/*
 * Exception that carries an ApplicationErrorType, built either from an ApplicationError or from a
 * type and message. Error turns it back into an ApplicationError, flattening the messages and
 * stack traces of the whole exception tree into one message.
 */
namespace GeneratedCommon.Api
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using WelneLio.Common;

    public class ApplicationException : Exception
    {
        public ApplicationErrorType Type { get; }

        /// <summary>
        /// error must not be null, because its Type is read before the base constructor runs.
        /// </summary>
        public ApplicationException(ApplicationError error, Exception innerException = null)
            : this(error.Type, error.Message, innerException)
        { }

        public ApplicationException(
            ApplicationErrorType type,
            string message = null,
            Exception innerException = null)
            : base(message, innerException)
        {
            this.Type = type;
        }

        public ApplicationError Error
        {
            get
            {
                // Decompose yields one tuple per leaf of the tree. The leaf messages are
                // concatenated into one string and the leaf stack traces into another, and the two
                // are then joined by a newline. MessageCode is not set, so it stays null.
                var (ms, st) = ApplicationExceptionInfo.Decompose(this)
                    .Aggregate(("", ""),
                        (a, x) => (a.Item1 + x.Item2, a.Item2 + x.Item3));

                var message =
                    $"{ms}{Environment.NewLine}{st}";

                return new ApplicationError(Type, message);
            }
        }

        public override string ToString() => $"{Message}\n{Type}, {StackTrace}";
    }
}
