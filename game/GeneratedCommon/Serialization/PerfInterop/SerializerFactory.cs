/*
 * Wraps a binary formatter and parser behind the ISerializerFactory, ISerializer and IDeserializer
 * interfaces. Serializer writes either a null marker, or a value's int discriminator followed by
 * that value's own fields, and Full copies the written bytes out. Deserializer reverses this. It
 * reads the null marker or the discriminator, gets an instance from the target type's static
 * Activator, and lets that instance read its fields.
 */
using GeneratedCommon.Collections;
using GeneratedCommon.Perf.Serialization;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Reflection;

namespace GeneratedCommon.Serialization.PerfInterop
{
    public class SerializerFactory : ISerializerFactory
    {
        public IDeserializer GetDeserializer(ArraySegment<byte> data) => new Deserializer(data);

        public ISerializer GetSerializer() => new Serializer();

        public static ISerializerFactory Instance { get; } = new SerializerFactory();
    }

    public class Serializer : ISerializer
    {
        Formatter _formatter = new Formatter(1024);
        byte[] _full;

        public ArraySegment<byte> Full
        {
            get
            {
                // The first read copies the written bytes into _full, and every later read returns
                // that same array.
                if (_full == null)
                {
                    using (var pm = _formatter.GetMemory())
                    {
                        _full = pm.Memory.ToArray();
                    }
                }

                return new ArraySegment<byte>(_full);
            }
        }

        public void Serialize(object value)
        {
            // A null value casts to null and is written as the null marker; a non-null value that
            // does not implement ISerializable throws InvalidCastException here.
            var ser = (ISerializable)value;
            if (ser == null)
            {
                _formatter.WriteNull();
            }
            else
            {
                _formatter.Write(ser.Discriminator);
                // The formatter is passed by ref, so the value's writes go into this serializer's
                // buffer right after the discriminator.
                ser.Serialize(ref _formatter, default(Indexes));
            }
        }

        public void Dispose()
        {
        }
    }

    public class Deserializer : IDeserializer
    {
        ArraySegment<byte> _data;

        ConcurrentDictionary<Type, IActivator> _activators =
            new ConcurrentDictionary<Type, IActivator>();

        public Deserializer(ArraySegment<byte> data) => _data = data;

        IActivator GetActivator(Type t)
        {
            // The static Activator property is found by reflection once per type and then cached
            // for this deserializer.
            return _activators.GetOrAdd(t, t0 =>
            {
                var prop = t.GetProperty("Activator", BindingFlags.Public | BindingFlags.Static);
                return prop.GetValue(null) as IActivator;
            });
        }

        public object Deserialize(Type t)
        {
            // Each call builds a new parser over the whole segment, so every Deserialize reads
            // from the start of the data.
            var parser = new Parser(_data.AsSpan());
            if (parser.PeekNull())
            {
                parser.ReadNull();
                return null;
            }

            // If no discriminator can be read, the result is null.
            if (parser.Read(out int discriminator))
            {
                var activator = GetActivator(t);
                var element = (ISerializable)activator.CreateInstance(discriminator);
                element.Deserialize(ref parser, default(Indexes));

                return element;
            }
            else
                return null;
        }

        public void Dispose()
        {
        }
    }
}
