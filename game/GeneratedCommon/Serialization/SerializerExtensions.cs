/*
 * Extension methods on ISerializerFactory that turn objects into bytes, strings or stream writes,
 * and back again. Each call takes a fresh serializer or deserializer from the factory and disposes
 * of it in a using block. The stream, array and string overloads all end up in the ArraySegment or
 * byte array paths, so the deserializer always gets one whole buffer. SerializeToBytes reads and
 * fills a per-object cache on objects that implement ICachedSerializable.
 */
using GeneratedCommon.Collections;
using GeneratedCommon.Reflection;
using System;
using System.Text;
using System.IO;
using System.Threading.Tasks;

namespace GeneratedCommon.Serialization
{
    public static class SerializerExtensions
    {
        public static void Serialize(this ISerializerFactory factory, object obj, Stream stream)
        {
            using (ISerializer s = factory.GetSerializer())
            {
                s.Serialize(obj);

                // The segment is written inside the using block, while the serializer is still
                // open, and the call blocks until the asynchronous write finishes.
                var data = s.Full;
                stream.WriteAsync(data.Array, data.Offset, data.Count).GetAwaiter().GetResult();
            }
        }

        public static object Deserialize(this ISerializerFactory factory, Type t, ArraySegment<byte> data)
        {
            using (IDeserializer d = factory.GetDeserializer(data))
            {
                return d.Deserialize(t);
            }
        }

        public static object Deserialize(this ISerializerFactory factory, Type t, byte[] data) => data == null ? null : factory.Deserialize(t, new ArraySegment<byte>(data));

        public static object Deserialize(this ISerializerFactory factory, Type t, Stream s) => factory.Deserialize(t, new ArraySegment<byte>(s.ReadToEnd()));

        public static T Deserialize<T>(this ISerializerFactory factory, ArraySegment<byte> data)
        {
            var ob = factory.Deserialize(typeof(T), data);
            // A null result becomes default(T), for example 0 for int, rather than failing on an
            // unboxing cast.
            return ob != null ? (T)ob : default(T);
        }

        /// <summary>
        /// Unlike the non-generic byte array overload, null is not checked here, and the
        /// ArraySegment constructor throws ArgumentNullException on a null array.
        /// </summary>
        public static T Deserialize<T>(this ISerializerFactory factory, byte[] data) => factory.Deserialize<T>(new ArraySegment<byte>(data));

        public static T Deserialize<T>(this ISerializerFactory factory, Stream stream) => factory.Deserialize<T>(new ArraySegment<byte>(stream.ReadToEnd()));

        public static async ValueTask<T> DeserializeAsync<T>(this ISerializerFactory factory, System.IO.Stream stream)
        {
            // Reads to the end, so a stream that is not seekable or returns fewer bytes than asked
            // is read whole.
            var buffer = await stream.ReadToEndAsync();

            return factory.Deserialize<T>(new ArraySegment<byte>(buffer));
        }

        public static async ValueTask<object> DeserializeAsync(this ISerializerFactory factory, Type t, System.IO.Stream stream)
        {
            var buffer = await stream.ReadToEndAsync();
            return factory.Deserialize(t, new ArraySegment<byte>(buffer));
        }

        public static byte[] SerializeToBytes(this ISerializerFactory factory, object obj)
        {
            // A cached object returns its SerializedData without running a serializer.
            var cs = obj as ICachedSerializable;
            if (cs != null && cs.IsCached)
            {
                return cs.SerializedData;
            }

            byte[] res;

            using (ISerializer s = factory.GetSerializer())
            {
                s.Serialize(obj);
                // ToArray copies the segment, so the result stays valid after the serializer is
                // disposed.
                res = s.Full.ToArray();
            }

            // Any ICachedSerializable is cached after its first serialization. The data is stored
            // before IsCached is set.
            if (cs != null)
            {
                cs.SerializedData = res;
                cs.IsCached = true;
            }

            return res;
        }

        public static object DeserializeFromBytes(this ISerializerFactory factory, byte[] data, Type t)
        {
            if (data == null)
                return null;

            using (IDeserializer d = factory.GetDeserializer(data))
            {
                return d.Deserialize(t);
            }
        }

        public static object DeserializeFromBytes(this ISerializerFactory factory, ArraySegment<byte> data, Type t)
        {
            using (IDeserializer d = factory.GetDeserializer(data))
            {
                return d.Deserialize(t);
            }
        }

        /// <summary>
        /// The direct cast means a null result with a value-type T throws NullReferenceException
        /// instead of giving default(T).
        /// </summary>
        public static T DeserializeFromBytes<T>(this ISerializerFactory factory, byte[] data) => (T)factory.DeserializeFromBytes(data, typeof(T));

        public static T DeserializeFromBytes<T>(this ISerializerFactory factory, ArraySegment<byte> data) => (T)factory.DeserializeFromBytes(data, typeof(T));

        private static readonly Encoding _encoding = Encoding.UTF8;

        /// <summary>
        /// A null object gives a null string without serializing. The bytes are decoded as UTF-8,
        /// so bytes that are not valid UTF-8 become replacement characters.
        /// </summary>
        public static string SerializeToString(this ISerializerFactory factory, object obj) => obj == null ? null : _encoding.GetString(factory.SerializeToBytes(obj));

        public static object DeserializeFromString(this ISerializerFactory factory, string data, Type t) => data == null ? null : factory.DeserializeFromBytes(_encoding.GetBytes(data), t);

        /// <summary>
        /// A null string gives default(T), for example null for reference types.
        /// </summary>
        public static T DeserializeFromString<T>(this ISerializerFactory factory, string data) => data != null ? factory.DeserializeFromBytes<T>(_encoding.GetBytes(data)) : default(T);
    }
}
