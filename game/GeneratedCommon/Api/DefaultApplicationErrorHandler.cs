/*
 * Marks error responses with four zero bytes followed by a serialized ApplicationError. Serialize
 * and SerializeAsync write that prefix and the record, HasError tests for the prefix, and
 * ToException skips the prefix and rebuilds the error as an exception.
 */
namespace GeneratedCommon.Api
{
    using System;
    using System.Threading.Tasks;
    using GeneratedCommon.Serialization;
    using WelneLio.Common;

    public class DefaultApplicationErrorHandler : ApplicationErrorHandler
    {
        public DefaultApplicationErrorHandler(
            Serialization.ISerializerFactory factory,
            Func<ConfirmRetryArg, Task<bool>> confirmRetryAsync)
            : base(null, null, confirmRetryAsync)
        {
            this._factory = factory;
        }

        readonly Serialization.ISerializerFactory _factory;

        public void Serialize(ApplicationError error, System.IO.Stream writeStream)
            => Serialize(error, _factory, writeStream);

        public static void Serialize(ApplicationError error, Serialization.ISerializerFactory factory, System.IO.Stream writeStream)
        {
            // Blocks until the four-byte zero prefix is written, then serializes on the same
            // stream.
            writeStream.WriteAsync(_zero32, 0, 4).GetAwaiter().GetResult();
            factory.Serialize(error, writeStream);
        }

        public static async Task SerializeAsync(ApplicationError error, Serialization.ISerializerFactory factory, System.IO.Stream writeStream)
        {
            await writeStream.WriteAsync(_zero32, 0, 4);
            factory.Serialize(error, writeStream);
        }

        /// <summary>
        /// A shared, read-only four-byte buffer of zeros used as the prefix.
        /// </summary>
        static byte[] _zero32 = new byte[4];

        /// <summary>
        /// Only the first four bytes are checked, so any response that begins with four zero bytes
        /// counts as an error.
        /// </summary>
        public override bool HasError(byte[] response)
            => response.Length >= 4 && response[0] == 0 && response[1] == 0 && response[2] == 0 && response[3] == 0;

        public override Exception ToException(byte[] error)
        {
            if (error == null) return null;

            // An array shorter than four bytes makes the ArraySegment constructor throw. The
            // deserializer is disposed once the error has been converted.
            using (var d = _factory.GetDeserializer(new ArraySegment<byte>(error, 4, error.Length - 4)))
                return ((ApplicationError)d.Deserialize(typeof(ApplicationError))).ToException();
        }
    }
}
